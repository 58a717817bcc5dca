// Stand-in for the Appodeal ads SDK: shows no ad, only records what it was asked (Appodeal.Asked).
using System.Collections.Generic;

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded();
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public const int INTERSTITIAL = 3;

		// Every call, e.g. "initialize(KEY,3)", "show(3)"
		public static readonly List<string> Asked = new List<string>();

		public static void initialize(string appKey, int adTypes) { Asked.Add("initialize(" + appKey + "," + adTypes + ")"); }
		public static void disableNetwork(string network) { Asked.Add("disableNetwork(" + network + ")"); }
		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Asked.Add("setInterstitialCallbacks"); }
		public static void setTesting(bool test) { Asked.Add("setTesting(" + test + ")"); }
		public static void show(int adTypes) { Asked.Add("show(" + adTypes + ")"); }
	}
}
