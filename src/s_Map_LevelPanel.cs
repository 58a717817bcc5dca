/*
 * Places the level panel at a nest, keeps it inside fixed local bounds and shows the level title.
 * It steps s_Common.isLevelPanelNow through 1 (opening), 2 (OpenEvent), 3 (hiding) and 0
 * (HideEvent).
 */
using UnityEngine;

public class s_Map_LevelPanel : MonoBehaviour
{
	public Animation anim;
	public GameObject textObj;
	
	public void Open(int level, Vector3 iPos)
	{
		s_Common.isLevelPanelNow = 1;
		Transform tr = transform;
		tr.position = iPos;
		float x = tr.localPosition.x;
		float y = tr.localPosition.y;
		// For example, a local y of 5.0 is clamped to 3.61 and an x of -6 to -4.46.
		if(y > 3.61f)
			y = 3.61f;
		else if(y < -4.11f)
			y = -4.11f;

		if(x > 4.0f)
			x = 4.0f;
		else if(x < -4.46f)
			x = -4.46f;
		tr.localPosition = new Vector3(x,y,0f);

		textObj.GetComponent<TMPro.TextMeshPro>().text = s_Text.Map_Level_Title.text + " " + level;
		anim.Play("map_level_panel_open");
	}

	public void DoHide()
	{
		s_Common.isLevelPanelNow = 3;
		anim.Play("map_level_panel_hide");
	}

	public void OpenEvent()
	{
		s_Common.isLevelPanelNow = 2;
	}

	public void HideEvent()
	{
		s_Common.isLevelPanelNow = 0;
		s_Tutorial.CheckForTutorialAction(TTutorialAction.MapCloseLevelPanel);
	}
}
