/*
 * Sets up the level map scene each time it is enabled. It loads texts if needed and the player
 * save, collects the nest objects under nestsObj, and gives each nest a sprite based on its state
 * in s_Player.levels. It then shows path segments up to the current nest and puts the player
 * marker on it. Level numbers are 1-based and nest indices 0-based, so level n uses nests[n - 1].
 * The helper methods scan s_Player.levels, where 0 means not yet played, to find the current or
 * suggested level, and GetNestClick turns a world position into a nest index.
 */
using UnityEngine;
using TMPro;

public class s_Map : MonoBehaviour 
{

	int count;
	public GameObject [] nests;
	public s_Map_Nest [] nests_s;
	public Sprite [] pNests;
	public GameObject nestsObj;
	public GameObject way;
	Transform trn;

	public GameObject panel, buttonPlay, buttonMoreGames, scoreValue;
	public GameObject levelPanel, levelTitle;
    public GameObject player;
    public float clickRange = 0.4f;

	// Use this for initialization
	private void OnEnable () {
        if (!s_Text.textWereLoaded)
        {
            s_Text.LoadTexts();
        }

        s_Player.Load();

        trn = nestsObj.transform;
        count = trn.childCount;
        nests = new GameObject[count];
        nests_s = new s_Map_Nest[count];

        for (int i = 0; i < count; i++)
        {
            nests[i] = trn.GetChild(i).gameObject;
            nests_s[i] = nests[i].GetComponent<s_Map_Nest>();
        }

        s_Player.scene = TScene.map;
        s_Common.isLoadingScreen = 0;
        // Returns the first unplayed level, or the last level when all have been played. With
        // levels {2,1,0}, that is 3, so nests[2] gets the path and the marker.
        int level = UpdateNests();

        {
            UpdatePath(nests_s[level - 1].pathMax);
        }

        player.transform.position = nests[level - 1].transform.position + new Vector3(0, 0.15f, 0);
        if (s_Player.gameWasFinished) player.SetActive(false); else player.SetActive(true);

		scoreValue.GetComponent<TextMeshPro>().text = s_Player.score.ToString();

        s_Text.AssignText(levelTitle, s_Text.Map_Level_Title);
        s_Button bPlay = buttonPlay.GetComponent<s_Button>();
        bPlay.AssignButton(s_Text.Map_Start_button, bPlay.owner);

        s_Button bMoreGames = buttonMoreGames.GetComponent<s_Button>();
        bMoreGames.AssignButton(s_Text.Map_MoreGames_button, gameObject);

        s_Audio.instance.ChangeAmbience(s_Audio.instance.ambiences_clips.ambience_map);
        s_Audio.instance.ChangeMusic(s_Audio.instance.music_tracks.music_map);

        UpdateLeftPanelCoords();

        // Showing Tutorial
        s_Tutorial.Check();

        // Advertising check for showing rate this app message
        s_Advertise.CheckForShowRateAppMessage();
	}

    void UpdateLeftPanelCoords()
    {
        // panel
        Transform t_panel = panel.transform;
        Vector3 temp_panel = t_panel.position;
        Camera cam = Camera.main;
        // Screen point (0,0) is the bottom-left corner, so its x is the camera's left edge in
        // world units.
        Vector3 corner_screen = cam.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
        // Keeps the panel 2.4 world units from the camera's left edge.
        t_panel.position = new Vector3(corner_screen.x + 2.4f, temp_panel.y, temp_panel.z);
    }



    /// <summary>
    /// returns the index of the clicked nest on the map scene, or -1
    /// </summary>
    public int GetNestClick(Vector3 pos)
    {
        int ret = -1;

        float clickDistance = 0;
        float distMin = 7777;
        // Only played nests and the next one to play are clickable. With levels {2,1,0,0}, this
        // value is 3, so indices 0, 1 and 2 qualify.
        int count_levels = GetPlayerLastLevel();
        for (int i = 0; i < count; i++)
        {
            if (s_Player.levels[i] > 0 || i == count_levels - 1)
            {
                // Uses Manhattan distance: a click 0.3 right of and 0.2 above a nest scores 0.5,
                // which is beyond the default range of 0.4. The nearest qualifying nest wins, and
                // the method returns -1 if none is in range.
                clickDistance = Mathf.Abs(nests[i].transform.position.x - pos.x) + Mathf.Abs(nests[i].transform.position.y - pos.y);

                if (clickDistance <= clickRange && clickDistance < distMin)
                {
                    distMin = clickDistance;
                    ret = i;
                }
            }
        }

        return ret;
    }

	public int UpdateNests ()
	{
		int count = s_Player.levels.Length;
		int level = GetPlayerLastLevel();
		
		for (int i = 0; i < count; i++) {
			// States 0, 1 and 2 pick the pNests sprite at that index. Any other value leaves the
			// nest's sprite and active state as they were.
			switch (s_Player.levels[i]) {
			case 0:			
				nests[i].GetComponent<SpriteRenderer>().sprite = pNests[0];
				nests[i].SetActive(true);
				break;

			case 1:
				nests[i].GetComponent<SpriteRenderer>().sprite = pNests[1];
				nests[i].SetActive(true);
				break;
			
			case 2:
				nests[i].GetComponent<SpriteRenderer>().sprite = pNests[2];
				nests[i].SetActive(true);
				break;
			}
		}

        return (level);
	}

	/// <summary>
	/// Returns the 1-based number of the first level with state 0, or the level count when no level
	/// has state 0.
	/// </summary>
	int GetPlayerLastLevel()
    {
        int count = s_Player.levels.Length;
        for (int i = 0; i < count; i++)
        {
            if (s_Player.levels[i] == 0)
            {
                return (i + 1);
            }
        }

        return (count);
	}

    /// <summary>
    /// Returns the 1-based number of the first level with state 1, or 1 when no level has state 1.
    /// </summary>
    int GetLastNotGoldLevel()
    {
        int count = s_Player.levels.Length;
        for (int i = 0; i < count; i++)
        {
            if (s_Player.levels[i] == 1)
            {
                return (i + 1);
            }
        }

        return (1);
    }

    /// <summary>
    /// Before the game is finished, this is the next unplayed level; afterwards, it is the first
    /// level still in state 1.
    /// </summary>
    public int GetOptimalLevel()
    {
        if (!s_Player.gameWasFinished)
        {
            return GetPlayerLastLevel();
        }
        else
        {
            return GetLastNotGoldLevel();
        }
	}

    /// <summary>
    /// Activates the first iMax path segments on the map scene and hides the rest
    /// </summary>
	void UpdatePath(int iMax)
    {
		Transform 	trn = way.transform;
		int 		count = trn.childCount;

		for (int i = 0; i < count; i++) {
			trn.GetChild(i).gameObject.SetActive(i < iMax);	
		}
	}
}
