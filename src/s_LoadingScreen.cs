using UnityEngine;

/// <summary>
/// The loading screen: the object of the "LoadingScreen" scene goes on to newScene when it starts;
/// the map's overlay is told its scene by ChangeScene. Input is blocked while it runs.
/// </summary>
public class s_LoadingScreen : MonoBehaviour
{
	// Scene the "LoadingScreen" scene loads next
	public static string newScene;

	private string toScene;
	private float delay = -1f;

	void Start()
	{
		if(newScene != null)
		{
			ChangeScene(newScene, 0f);
			newScene = null;
		}
	}

	/// <summary>
	/// Loads iScene after iDelay seconds (unscaled, so a paused game still leaves).
	/// </summary>
	public void ChangeScene(string iScene, float iDelay)
	{
		s_Common.isLoadingScreen = 1;
		toScene = iScene;
		delay = iDelay;
	}

	void Update()
	{
		if(delay >= 0f)
		{
			delay -= Time.unscaledDeltaTime;
			if(delay < 0f)
				Application.LoadLevel(toScene);
		}
	}
}
