using UnityEngine;
using TMPro;

/// <summary>
/// A tappable button ("Button" tag, BoxCollider2D, label in the child "Text"). Its action follows
/// its kind and its owner, the screen object it belongs to; a button acts only while that screen
/// is the open, front one. Main menu buttons have no owner.
/// </summary>
public class s_Button : MonoBehaviour {

	public TButtonKind kind;
	public GameObject owner;
	public bool isEnabled = true;

	// Set when a tap reached a button that acted
	public static bool tapTaken;

	static Vector3 msgPos = new Vector3(0f, -0.33f, 0f);

	void Start () {
		// The main menu has no screen script: its buttons take their labels here
		if (owner == null) {
			switch (kind) {
				case TButtonKind.Start:
					s_Text.AssignText(transform.Find("Text").gameObject, s_Text.MM_Start_button);
					break;
				case TButtonKind.Buy:
					AssignButton(s_Text.MM_Buy_button, null);
					break;
				case TButtonKind.MoreGames:
					AssignButton(s_Text.MM_MoreGames_button, null);
					break;
			}
		}
	}

	/// <summary>
	/// The button takes the size iText.scale and its label the text, style, textScale and offSet.
	/// </summary>
	public void AssignButton(txt_Button iText, GameObject iOwner) {
		owner = iOwner;
		transform.localScale = new Vector3(iText.scale.x, iText.scale.y, 1);

		TextMeshPro tmp = transform.Find("Text").GetComponent<TextMeshPro>();
		tmp.text = iText.text;
		tmp.fontSize = iText.fontSize;
		tmp.characterSpacing = iText.spacing;
		tmp.lineSpacing = iText.leading;
		tmp.alignment = s_Text.Aligment(iText.alignmentX, iText.alignmentY);
		tmp.enableWordWrapping = iText.wordWrap;
		tmp.transform.localScale = new Vector3(iText.textScale.x, iText.textScale.y, 1);
		// Set, not added, so assigning again does not move the label
		tmp.transform.localPosition = new Vector3(iText.offSet.x, iText.offSet.y, tmp.transform.localPosition.z);
	}

	public void SetEnabled(bool iEnabled) {
		isEnabled = iEnabled;
		// A disabled button is greyed out and ignores taps
		GetComponent<SpriteRenderer>().color = iEnabled ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
	}

	/// <summary>
	/// A button of a hidden or covered screen passes the tap to the front button under it.
	/// </summary>
	public void ClickAction() {
		if (IsLive()) Act(); else Tap();
	}

	/// <summary>
	/// Gives the tap to the first live button under the pointer; false if there is none.
	/// </summary>
	public static bool Tap() {
		RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		foreach (RaycastHit2D hit in hits) {
			if (hit.collider.gameObject.tag == "Button") {
				s_Button b = hit.collider.GetComponent<s_Button>();
				if (b.IsLive()) {
					b.Act();
					return true;
				}
			}
		}
		return false;
	}

	bool IsLive() {
		if (!isEnabled || s_Common.isLoadingScreen != 0) return false;
		if (owner == null) return s_Common.CheckMouseBlock() == 0;
		if (owner.GetComponent<s_Message>() != null) return s_Common.isMessageNow == 2;
		if (s_Common.isMessageNow != 0 || s_Common.isCreditsNow != 0) return false;
		if (owner.GetComponent<s_Options>() != null) return s_Common.isOptionsNow == 2;
		if (owner.GetComponent<s_Help>() != null) return s_Common.isHelpNow == 2;
		if (owner.GetComponent<s_Awards>() != null) return s_Common.isAwardsNow == 2;
		if (owner.GetComponent<s_IGM>() != null) return s_Common.isIgmNow == 2 && s_Common.isOptionsNow == 0 && s_Common.isHelpNow == 0;
		if (owner.GetComponent<s_ResultMessage>() != null) return s_Common.isResultMessageNow == 2;
		// The map's Play starts the level of the open level panel
		s_Map m = owner.GetComponent<s_Map>();
		if (m != null && m.buttonPlay == gameObject) return s_Common.isLevelPanelNow == 2;
		// HUD and the map's other buttons
		return s_Common.CheckMouseBlock() == 0;
	}

	void Act() {
		tapTaken = true;
		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_button_click);
		if (!s_Tutorial.CheckForTutorialAction(TTutorialAction.ButtonTap, (int)kind, 0, owner != null ? owner.name : string.Empty)) return;

		if (owner == null) {
			MainMenuAction();
			return;
		}
		s_Message msg = owner.GetComponent<s_Message>();
		if (msg != null) {
			MessageAction(msg);
			return;
		}

		s_IGM igm = owner.GetComponent<s_IGM>();
		if (igm != null) {
			switch (kind) {
				case TButtonKind.Continue:
					igm.StartHideEvent();
					break;
				case TButtonKind.Replay:
					Common().ShowMessage(s_Text.msg_ays_igm_restart, msgPos, TMessageKind.AreYouSure, TMessageName.IgmRestart);
					break;
				case TButtonKind.Options:
					igm.options.GetComponent<s_Options>().DoOpen();
					break;
				case TButtonKind.Help:
					igm.help.GetComponent<s_Help>().DoOpen();
					break;
				case TButtonKind.Exit:
					Common().ShowMessage(s_Text.msg_ays_igm_map, msgPos, TMessageKind.AreYouSure, TMessageName.IgmMap);
					break;
			}
			return;
		}

		s_ResultMessage rm = owner.GetComponent<s_ResultMessage>();
		if (rm != null) {
			// Its hide events are empty, so it goes at once
			rm.gameObject.SetActive(false);
			s_Common.isResultMessageNow = 0;
			// Between two levels: an interstitial for an unpaid player from level 4 on
			s_Advertise.ShowAppodealBanner(false);
			if (kind != TButtonKind.Continue) Replay(rm.gameObj.GetComponent<s_Game>());
			else if (s_Player.level == s_Player.levels.Length && s_Player.levels[s_Player.level - 1] > 0 && !s_Player.gameWasFinished) {
				// The last level is won for the first time: the outro, then the main menu
				s_Player.gameWasFinished = true;
				s_Player.Save();
				s_LoadingScreen.newScene = "Outro";
				Application.LoadLevel("LoadingScreen");
			} else ToMap(rm);
			return;
		}

		s_GameInterface gi = owner.GetComponent<s_GameInterface>();
		if (gi != null) {
			if (kind == TButtonKind.Menu) {
				s_IGM i = gi.igm.GetComponent<s_IGM>();
				// Close switched these off; the show clip does not switch them on
				i.panel.SetActive(true);
				i.black_rect.SetActive(true);
				i.StartShowEvent();
			} else if (kind == TButtonKind.Task) {
				// The task popup again, without the tutorial check of the first one
				gi.popup.GetComponent<s_Popup>().StartShowEvent(false);
			}
			return;
		}

		s_Options so = owner.GetComponent<s_Options>();
		if (so != null) {
			if (gameObject == so.buttonCredits) {
				s_Credits cr = GameObject.Find("Credits").GetComponent<s_Credits>();
				// Its hide event switched the panel off
				cr.panel.SetActive(true);
				cr.DoOpen();
			} else if (gameObject == so.buttonReset) {
				Common().ShowMessage(s_Text.msg_options_reset, msgPos, TMessageKind.AreYouSure, TMessageName.OptionsReset);
			} else if (gameObject == so.buttonBack) {
				so.DoClose();
			}
			return;
		}

		s_Help h = owner.GetComponent<s_Help>();
		if (h != null) {
			if (this == h.rightButton) h.DoRightPage();
			else if (this == h.leftButton) h.DoLeftPage();
			else h.DoClose();
			return;
		}

		s_Awards aw = owner.GetComponent<s_Awards>();
		if (aw != null) {
			if (this == aw.rightButton) aw.DoRightPage();
			else if (this == aw.leftButton) aw.DoLeftPage();
			else aw.DoClose();
			return;
		}

		s_Map m = owner.GetComponent<s_Map>();
		if (m != null) {
			if (gameObject == m.buttonPlay) {
				// Nest.Click stored the level. The panel's state is cleared here: the map may be
				// switched off before its hide event comes.
				m.levelPanel.GetComponent<s_Map_LevelPanel>().DoHide();
				s_Common.isLevelPanelNow = 0;
				m.nests_s[s_Player.level - 1].Load();
			} else if (gameObject == m.buttonMoreGames) {
				s_Advertise.MoreGames();
			} else if (kind == TButtonKind.Awards) {
				m.transform.Find("Awards").GetComponent<s_Awards>().DoOpen();
			}
		}
	}

	void MainMenuAction() {
		switch (kind) {
			case TButtonKind.Start:
				// The intro once; after the outro straight to the map
				s_LoadingScreen.newScene = s_StoryCommon.isAfterOutro ? "Map" : "Intro";
				// The map scene holds no level: its nests load their location's scene
				s_Player.location = 0;
				Application.LoadLevel("LoadingScreen");
				break;
			case TButtonKind.Buy:
				Common().ShowMessage(s_Text.msg_unlock, msgPos, TMessageKind.UnlockScreen, TMessageName.Unlock);
				break;
			case TButtonKind.MoreGames:
				s_Advertise.MoreGames();
				break;
		}
	}

	void MessageAction(s_Message msg) {
		if (kind == TButtonKind.Earn || (kind == TButtonKind.Buy && msg.kind == TMessageKind.NagScreen)) {
			// Straight on to the offerwall or unlock message; this one goes at once, so that its
			// hide event cannot close the state of the new one
			Destroy(msg.container);
			if (kind == TButtonKind.Earn) Common().ShowMessage(s_Text.msg_offerwall, msgPos, TMessageKind.Offerwall, TMessageName.Offerwall);
			else Common().ShowMessage(s_Text.msg_unlock, msgPos, TMessageKind.UnlockScreen, TMessageName.Unlock);
			return;
		}
		msg.Close();

		switch (kind) {
			case TButtonKind.Yes:
				switch (msg.msgName) {
					case TMessageName.IgmRestart:
					case TMessageName.IgmMap:
						GameObject g = GameObject.Find("Game");
						s_IGM igm = g.transform.Find("GameInterface").GetComponent<s_GameInterface>().igm.GetComponent<s_IGM>();
						igm.Close();
						// Close does not resume what the menu paused
						s_Audio.instance.Pause(false);
						s_Game sg = g.GetComponent<s_Game>();
						if (msg.msgName == TMessageName.IgmRestart) Replay(sg); else ToMap(sg.resultMessage.GetComponent<s_ResultMessage>());
						break;
					case TMessageName.OptionsReset:
						s_Player.New();
						break;
				}
				break;
			case TButtonKind.Buy:
				s_Advertise.BuyGame();
				break;
			case TButtonKind.Offers:
				Supersonic.Agent.showOfferwall();
				break;
			case TButtonKind.Rate:
				s_Advertise.RateApp();
				break;
			case TButtonKind.NoThanks:
				// Never asked again
				s_Player.rateAppWasMade = true;
				s_Player.Save();
				break;
			case TButtonKind.RemindLater:
				// This step is kept as shown; the next one asks again
				s_Player.Save();
				break;
		}
	}

	static s_Common Common() {
		return GameObject.Find("Common").GetComponent<s_Common>();
	}

	// A tutorial of the level left behind must not stay over the next screen
	static void Replay(s_Game sg) {
		s_Tutorial.FinishTutorial();
		sg.sLevel.LoadLevel();
	}

	static void ToMap(s_ResultMessage rm) {
		s_Tutorial.FinishTutorial();
		rm.gameObj.SetActive(false);
		rm.mapObj.SetActive(true);
	}
}
