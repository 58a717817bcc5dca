/*
 * Runs a level scene: on start it marks the game scene, creates prefabs and loads the level, then
 * each frame drives level music while a track is playing, and reports a win once no nestlings
 * remain.
 */
using UnityEngine;

/// <summary>
/// The main script of a level
/// </summary>
public class s_Game : MonoBehaviour
{
	public	s_Prefabs	sPrefabs;
	public	s_Level		sLevel;
	
	public	GameObject	resultMessage;

	void Start()
	{
		s_Player.scene				= TScene.game;
		// When debug_locations is set, the level object's own location and level override the
		// player's current values before loading.
		if (s_Common.debug_locations) // locator!
		{
			s_Player.location		= sLevel.location;
			s_Player.level			= sLevel.level;
		}
		sPrefabs.CreateObjectsPrefabs();

		sLevel.LoadLevel();
	}
	
	void OnEnable()
	{
		s_Player.scene			= TScene.game;
		s_Common.isLoadingScreen= 0; // fix. loading screen could be previous
		Camera.main.GetComponent<s_Camera>().UpdateGameGui();
		Camera.main.GetComponent<s_Camera>().UpdateSideRect();
	}
	
	void Update()
	{
		if (s_Player.scene == TScene.game && s_Audio.instance.levelNowPlayingTrack >= 0)
		{
			sLevel.UpdateLevelMusic();
		}
	}
	
	public void CheckForFinishLevel()
	{
		// Zero or a negative count both count as finished; only the win branch is handled here.
		if (s_Player.nestlings_left <= 0)
		{
			resultMessage.GetComponent<s_ResultMessage>().StartEvent(true);
		}
	}
}
