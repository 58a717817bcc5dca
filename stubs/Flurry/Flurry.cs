// Stand-in for the Flurry analytics SDK: sends nothing, only records what it was asked (Flurry.Asked).
using System.Collections.Generic;

namespace Analytics
{
	public enum LogLevel { All }

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
		void LogEvent(string eventName);
	}

	// One shared instance, made on first use (a plain object: nothing in the scene)
	public abstract class MonoSingleton<T> where T : MonoSingleton<T>, new()
	{
		private static T instance;
		public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
	}

	public class Flurry : MonoSingleton<Flurry>, IAnalytics
	{
		// Every call, e.g. "StartSession(,KEY)", "LogEvent(MoreGames_Tap)"
		public static readonly List<string> Asked = new List<string>();

		public void SetLogLevel(LogLevel level) { Asked.Add("SetLogLevel(" + level + ")"); }
		public void StartSession(string iosApiKey, string androidApiKey) { Asked.Add("StartSession(" + iosApiKey + "," + androidApiKey + ")"); }
		public void LogEvent(string eventName) { Asked.Add("LogEvent(" + eventName + ")"); }
	}
}
