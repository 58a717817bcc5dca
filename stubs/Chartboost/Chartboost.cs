// Stand-in for the Chartboost SDK: shows no "more apps" page, only records what it was asked (Chartboost.Asked).
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		private readonly string name;
		private CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		// Every call, e.g. "showMoreApps(Default)"
		public static readonly List<string> Asked = new List<string>();

		public static void showMoreApps(CBLocation location) { Asked.Add("showMoreApps(" + location + ")"); }
	}
}
