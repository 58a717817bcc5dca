/*
 * On disable, flags the outro as seen and reloads the main menu.
 */
using UnityEngine;

public class s_Outro : MonoBehaviour {
	
	void OnDisable()
	{
	    s_StoryCommon.isAfterOutro = true;
		s_LoadingScreen.newScene = "Mainmenu";
		Application.LoadLevel ("LoadingScreen");
	}
}
