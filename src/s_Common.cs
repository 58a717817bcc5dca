using UnityEngine;

/// <summary>
/// Shared state of the screens (on the "Common" object of each scene): the panel states, the
/// flags, the side rect, and the prefabs of the tutorial, award notice and message panels.
/// </summary>
public class s_Common : MonoBehaviour {

	// Panel states: 0 closed, 1 opening, 2 open, 3 closing (help and awards: 4 turning a page).
	// The panels and their animation events set them; they are static, so they outlive a scene.
	public static int isLoadingScreen = 0;
	public static int isLevelPanelNow = 0;
	public static int isIgmNow = 0;
	public static int isPopupNow = 0;
	public static int isDialogNow = 0;
	public static int isMessageNow = 0;
	public static int isResultMessageNow = 0;
	public static int isNewAwardNow = 0;
	public static int isAwardsNow = 0;
	public static int isHelpNow = 0;
	public static int isOptionsNow = 0;
	public static int isCreditsNow = 0;

	public static bool appodeal = true;
	public static bool appodeal_test = false;
	public static bool debug_hide_popup = false;
	public static bool debug_locations = false;
	// Empty: the language follows the system
	public static string debug_language = string.Empty;

	/// <summary>
	/// Half of the visible width in world units at the design half height 5.4; 9.6 is 16:9.
	/// </summary>
	public static float sideRect = 9.6f;

	public GameObject pTutorial;
	public GameObject pNewAward;
	// Message panel: its first child holds s_Message
	public GameObject pMessage;

	void Awake () {
		// A new scene has started, so a loading screen before it is over
		isLoadingScreen = 0;
	}

	public static void UpdateSideRectValue() {
		sideRect = 5.4f * Screen.width / Screen.height;
	}

	/// <summary>
	/// 0 when the pointer is free; otherwise why it is not: 1 loading, 2 a message or the
	/// result, 3 a panel (open or moving).
	/// </summary>
	public static int CheckMouseBlock() {
		if (isLoadingScreen != 0) return 1;
		if (isMessageNow != 0 || isResultMessageNow != 0) return 2;
		if (isLevelPanelNow != 0 || isIgmNow != 0 || isPopupNow != 0 || isDialogNow != 0 || isAwardsNow != 0
			|| isHelpNow != 0 || isOptionsNow != 0 || isCreditsNow != 0) return 3;
		return 0;
	}

	/// <summary>
	/// Builds a message panel: iPos is its place under the container, which s_Message.Start puts
	/// at the camera; the buttons (by iKind) stand in a row at the bottom of the text box.
	/// </summary>
	public void ShowMessage(txt_Message iText, Vector3 iPos, TMessageKind iKind, TMessageName iName) {
		GameObject c = Instantiate(pMessage, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		s_Message m = c.transform.GetChild(0).GetComponent<s_Message>();
		m.container = c;
		m.textData = iText;
		m.kind = iKind;
		m.msgName = iName;
		m.transform.localPosition = iPos;

		TButtonKind[] kinds;
		txt_Button[] texts;
		switch (iKind) {
			case TMessageKind.AreYouSure:
				kinds = new TButtonKind[] { TButtonKind.Yes, TButtonKind.No };
				texts = new txt_Button[] { s_Text.msg_button_yes, s_Text.msg_button_no };
				break;
			case TMessageKind.NagScreen:
				kinds = new TButtonKind[] { TButtonKind.Buy, TButtonKind.Earn, TButtonKind.Cancel };
				texts = new txt_Button[] { s_Text.msg_button_buy, s_Text.msg_button_earn, s_Text.msg_button_cancel };
				break;
			case TMessageKind.UnlockScreen:
				kinds = new TButtonKind[] { TButtonKind.Buy, TButtonKind.Cancel };
				texts = new txt_Button[] { s_Text.msg_button_buy, s_Text.msg_button_cancel };
				break;
			case TMessageKind.Offerwall:
				kinds = new TButtonKind[] { TButtonKind.Offers, TButtonKind.Cancel };
				texts = new txt_Button[] { s_Text.msg_button_offers, s_Text.msg_button_cancel };
				break;
			case TMessageKind.RateApp:
				kinds = new TButtonKind[] { TButtonKind.Rate, TButtonKind.RemindLater, TButtonKind.NoThanks };
				texts = new txt_Button[] { s_Text.msg_button_rate, s_Text.msg_button_remindlater, s_Text.msg_button_nothanks };
				break;
			default:
				kinds = new TButtonKind[] { TButtonKind.Ok };
				texts = new txt_Button[] { s_Text.msg_button_ok };
				break;
		}

		// Same text box height as s_Message.Start gives; the row's centre is on its bottom edge
		float y = -(2.2f + (iText.template - 1)) / 2;
		float step = 0;
		int n = kinds.Length;
		for (int i = 0; i < n; i++) {
			// template is one-based, as for the panels
			GameObject b = Instantiate(m.buttonsTemplates[texts[i].template - 1], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			b.transform.parent = m.transform;
			s_Button sb = b.GetComponent<s_Button>();
			sb.AssignButton(texts[i], m.gameObject);
			sb.kind = kinds[i];
			if (i == 0) step = b.GetComponent<BoxCollider2D>().size.x * texts[i].scale.x + 0.2f;
			b.transform.localPosition = new Vector3((i - (n - 1) * 0.5f) * step, y, 0);
		}

		isMessageNow = 1;
	}
}
