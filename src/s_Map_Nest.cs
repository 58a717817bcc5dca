/*
 * A map node for one level that plays its status animation on Start. Click stores the level, then
 * opens the level panel if CheckForSupersonic allows the level, or shows the nag message if not.
 * Load changes scene through the loading screen when the location differs; otherwise it hides the
 * map and loads the level in the current scene.
 */
using UnityEngine;

public class s_Map_Nest : MonoBehaviour
{
	public int location = 1;
	public int level = 1;
	public int status;
	public int pathMax;
	public GameObject loadingscreen;
	public GameObject levelObj;
	public GameObject gameObj;
	private Animator anim;
	
	private void Start()
	{
		anim = GetComponent<Animator>();
		// The status picks the clip, so status 2 plays "map_path_nest_2".
		anim.Play("map_path_nest_" + status);
	}
	
	public void Click(bool optimalLevel)
	{
		s_Player.level = level;
		
		GameObject mapObject = GameObject.Find("Map");


		if(s_Supersonic.CheckForSupersonic(level))
		{
			mapObject.GetComponent<s_Map>().levelPanel.GetComponent<s_Map_LevelPanel>().Open(level,transform.position);
		}
		else
		{
			//Nag screen
			s_Common sCommon = GameObject.Find("Common").gameObject.GetComponent<s_Common>();
			sCommon.ShowMessage(s_Text.msg_nagscreen, new Vector3(0f, -0.33f, 0f), TMessageKind.NagScreen, TMessageName.NagScreen);
		}
	}
	
	public void Load()
	{
		if(location != s_Player.location)
		{
			loadingscreen.SetActive(true);
			
			Transform tr2 = loadingscreen.transform;
			// This scales the overlay to the camera; an orthographic size of 8.1 gives a scale of
			// 1.5.
			float size = Camera.main.orthographicSize / 5.4f;	//5.4f - standard size of loading screen overlay
			tr2.localScale = new Vector2(size,size);
			Transform tr = Camera.main.transform;
			tr2.position = new Vector3(tr.position.x, tr.position.y, 0f);
			
			Animator a = loadingscreen.GetComponent<Animator>();
			a.enabled = true;
			
			s_Player.level = level;
			// Level and location are stored before the scene change so the new scene can read
			// them.
			s_Player.location = location;
			string toScene = "Location_" + location;
			loadingscreen.GetComponent<s_LoadingScreen>().ChangeScene(toScene, 1.0f);
		}
		else
		{
			//If current location - just unload map
			Camera cam = Camera.main;
			s_Camera sCamera = cam.GetComponent<s_Camera>();
			// Zoom is cancelled before the map is hidden and the level is loaded in place.
			sCamera.CancelZoom();

			GameObject mapObject = GameObject.Find("Map");
			mapObject.SetActive(false);
			s_Player.level = level;

			//Show Game Interface
			gameObj.SetActive(true);
			levelObj.GetComponent<s_Level>().LoadLevel();
		}
	}
}
