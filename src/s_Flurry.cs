using UnityEngine;
using Analytics;

public class s_Flurry : MonoBehaviour 
{
    public static IAnalytics service;

	/// <summary>
	/// Keeps this object across scene loads so the Flurry session started here lasts for the whole
	/// run.
	/// </summary>
	private void Awake ()
	{
		gameObject.name = "flurryObject";

		// Make Flurry Object in scene hold alive
		DontDestroyOnLoad(gameObject);
		
		service = MonoSingleton<Flurry>.Instance;
		
		// Enable debug proccess selector log info
		service.SetLogLevel(LogLevel.All);
		// The iOS key is passed first and the Android key second.
		service.StartSession(s_Advertise.flurryApiKey_ios, s_Advertise.flurryApiKey_android);
	}
	
	public static void LogEvent(string value)
	{
		service.LogEvent(value);
	}
}
