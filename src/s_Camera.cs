using UnityEngine;

/// <summary>
/// On the main camera of every scene: fits the view to the screen and dispatches the taps
/// (buttons first, then the open panel, then the map's nests or the level's cells).
/// </summary>
public class s_Camera : MonoBehaviour {

	// The design view: half height 5.4, half width 9.6 (16:9)
	const float designSize = 5.4f;
	const float designSide = 9.6f;

	[HideInInspector]
	public Transform newAwardGui;

	void Start () {
		// An award notice kept from the scene before
		GameObject a = GameObject.Find("NewAward");
		if (a != null) newAwardGui = a.transform;
	}

	void Update () {
		if (newAwardGui != null) UpdateNewAwardGui();

		if (!Input.GetMouseButtonDown(0) || s_Common.isLoadingScreen != 0) return;
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// The credits close on any tap
		if (s_Common.isCreditsNow != 0) {
			if (s_Common.isCreditsNow == 2) GameObject.Find("Credits").GetComponent<s_Credits>().DoClose();
			return;
		}

		// The options' tutorial checkbox
		if (s_Common.isOptionsNow == 2 && s_Common.isMessageNow == 0) {
			RaycastHit2D[] hits = Physics2D.RaycastAll(pos, Vector2.zero);
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider.gameObject.tag == "CheckBox") {
					hit.collider.GetComponent<s_CheckBox>().Click();
					return;
				}
			}
		}

		GameObject game = GameObject.Find("Game");
		if (game != null) {
			s_GameInterface gi = game.transform.Find("GameInterface").GetComponent<s_GameInterface>();
			s_Button.tapTaken = false;
			if (gi.CheckInputGameInterface() && s_Button.tapTaken) return;
			if (s_Common.isMessageNow != 0) return;

			if (s_Common.isDialogNow != 0) {
				if (s_Common.isDialogNow == 2) gi.dialog.GetComponent<s_Dialog>().NextDialog();
			} else if (s_Common.isPopupNow != 0) {
				if (s_Common.isPopupNow == 2) gi.popup.GetComponent<s_Popup>().StartHideEvent();
			} else if (s_Common.CheckMouseBlock() == 0) {
				s_Level sLevel = game.GetComponent<s_Game>().sLevel;
				TPoint p = sLevel.GetLevelClick(pos);
				if (p.X >= 0 && s_Tutorial.CheckForTutorialAction(TTutorialAction.LevelTap, p.X, p.Y)) {
					sLevel.Map[p.X, p.Y].GetComponent<s_Block>().MapClick();
				}
			}
			return;
		}

		if (s_Button.Tap() || s_Common.isMessageNow != 0) return;

		GameObject mapObj = GameObject.Find("Map");
		if (mapObj != null) {
			s_Map map = mapObj.GetComponent<s_Map>();
			// A tap beside the open level panel closes it
			if (s_Common.isLevelPanelNow == 2) {
				map.levelPanel.GetComponent<s_Map_LevelPanel>().DoHide();
			} else if (s_Common.CheckMouseBlock() == 0) {
				int i = map.GetNestClick(pos);
				if (i >= 0 && s_Tutorial.CheckForTutorialAction(TTutorialAction.MapNestTap, i)) {
					map.nests_s[i].Click(false);
				}
			}
		}
	}

	// 1 on a 16:9 screen or wider; a narrower one is zoomed out to keep the design width
	float ViewScale() {
		return s_Common.sideRect < designSide ? designSide / s_Common.sideRect : 1f;
	}

	/// <summary>
	/// The game's interface stays at the camera and keeps its size on screen.
	/// </summary>
	public void UpdateGameGui() {
		float k = ViewScale();
		Transform gi = GameObject.Find("Game").transform.Find("GameInterface");
		gi.localScale = new Vector3(k, k, 1);
		gi.position = new Vector3(transform.position.x, transform.position.y, gi.position.z);
	}

	public void UpdateSideRect() {
		Camera.main.orthographicSize = designSize * ViewScale();
	}

	/// <summary>
	/// The camera has no map zoom or pan of its own, so this only brings back the fitted view.
	/// </summary>
	public void CancelZoom() {
		UpdateSideRect();
	}

	public void UpdateNewAwardGui() {
		float s = Camera.main.orthographicSize / designSize;
		newAwardGui.localScale = new Vector3(s, s, 1);
		newAwardGui.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
}
