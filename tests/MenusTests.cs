/*
 * Drives a host session with text commands ("button", "cell", "drag", "tap", "wait") to test the
 * paused menu, options, help, credits and the award notices and screens. Results are read from the
 * session's text dump (`Show`) and from the static state in `s_Common` and `s_Player`. `Level` and
 * `Options` build on the shared `Play.Enter` helper, so every test starts from a fresh prefs file
 * on the map. The tests share one engine and run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The in-game menu, options, help and credits (issue 13); the award notice and the awards screen (issue 14).
[Collection("engine")]
public class MenusTests
{
	// the level on the board, its dialog and task popup tapped away
	static HostSession Level(int level, bool tutorial, int score = 0)
	{
		// `seedFirst` seeds Random with 1 before the map loads, so the board is the same on every
		// run; `score` is saved into the prefs before the map opens.
		HostSession h = Enter(level, 1, seedFirst: true, tutorial: tutorial, score: score);
		Do(h, "wait 1");
		return h;
	}

	static HostSession Options()
	{
		HostSession h = Level(4, false);
		Do(h, "button Menu");
		Do(h, "button " + s_Text.igm_button_options.text);
		// While the options panel is open this flag reads 2; `VolumeDragAndCheckboxSavedOnBack`
		// shows it back at 0 after Back.
		Assert.Equal(2, s_Common.isOptionsNow);
		return h;
	}

	[Fact]
	public void MenuPausesAndContinueResumes()
	{
		HostSession h = Level(4, false);
		// The list is cleared so that only the ad request made by opening the menu is recorded,
		// which must be exactly one `show(3)`.
		AppodealAds.Unity.Api.Appodeal.Asked.Clear();
		Do(h, "button Menu");
		string s = h.Show();
		Assert.Contains("(paused)", s);
		Assert.Contains("music -", s);
		Assert.Contains("title \"" + s_Text.igm_title.text + "\"", s);
		Assert.Equal(2, s_Common.isIgmNow);
		Assert.Equal(new[] { "show(3)" }, AppodealAds.Unity.Api.Appodeal.Asked);
		Do(h, "button " + s_Text.igm_button_continue.text);
		s = h.Show();
		// Opening the menu pauses the game; Continue must put the time scale back to 1.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, s_Common.isIgmNow);
		Assert.Contains("music music_game", s);
		Assert.DoesNotContain("[" + s_Text.igm_button_continue.text + "]", s);
	}

	[Fact]
	public void RestartAskedNoKeepsMenuYesReloads()
	{
		HostSession h = Level(4, false);
		s_Level l = h.Level;
		// a bird with an empty cell beside it: one move
		var m = (from x in Enumerable.Range(2, 14) from y in Enumerable.Range(1, 8)
				 where char.IsDigit(C(h, x, y)) && C(h, x - 1, y) == '.' select new { x, y }).First();
		Do(h, "cell " + m.x + " " + m.y);
		Do(h, "cell " + (m.x - 1) + " " + m.y);
		Do(h, "wait 1");
		Assert.Equal(1, s_Player.moves);
		Do(h, "button Menu");
		Do(h, "button " + s_Text.igm_button_restart.text);
		Assert.Contains("message IgmRestart", h.Show());
		// No closes only the question: the menu stays open and the move is kept.
		Do(h, "button " + s_Text.msg_button_no.text);
		Assert.Equal(2, s_Common.isIgmNow);
		Assert.Equal(1, s_Player.moves);
		Do(h, "button " + s_Text.igm_button_restart.text);
		Do(h, "button " + s_Text.msg_button_yes.text);
		Assert.Equal(0, s_Player.moves);
		Assert.Equal(0, s_Common.isIgmNow);
		Assert.Equal(1f, Time.timeScale);
		// After the reload, the level's task popup is up again.
		Assert.Contains("Popup=2", h.Show());
	}

	[Fact]
	public void ExitConfirmedReturnsToMap()
	{
		HostSession h = Level(4, false);
		Do(h, "button Menu");
		Do(h, "button " + s_Text.igm_button_exit.text);
		Assert.Contains("message IgmMap", h.Show());
		Do(h, "button " + s_Text.msg_button_yes.text);
		string s = h.Show();
		Assert.Contains("panels: Map", s);
		Assert.Contains("player at nest 4", s);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("Game"));
	}

	[Fact]
	public void VolumeDragAndCheckboxSavedOnBack()
	{
		HostSession h = Options();
		// dragged far past the left end: the handle stops there, the music goes silent
		Do(h, "drag 0.5 2.2 -6 2.2");
		Assert.Contains("[trackbar_1] (0.5,2.2) handle at (-0.72,2.2)", h.Show());
		Assert.Equal(0f, s_Player.music);
		Assert.Equal(0f, s_Audio.instance.music.music[0].volume);
		Do(h, "button checkbox");
		Assert.Contains("[checkbox] (0.5,-0.4) checked", h.Show());
		// Ticking the box does not change the player's setting yet; the new value is applied on
		// Back.
		Assert.False(s_Player.tutorial);
		Do(h, "button " + s_Text.Options_Back_button.text);
		Assert.True(s_Player.tutorial);
		// Both values are overwritten in memory and then reloaded, which proves Back wrote them to
		// the prefs file.
		s_Player.music = 0.5f;
		s_Player.tutorial = false;
		s_Player.Load();
		Assert.Equal(0f, s_Player.music);
		Assert.True(s_Player.tutorial);
		Assert.Equal(0, s_Common.isOptionsNow);
		Assert.Equal(2, s_Common.isIgmNow);
	}

	[Fact]
	public void ResetAskedNoKeepsYesWipesProgress()
	{
		HostSession h = Options();
		Do(h, "button " + s_Text.Options_Reset_button.text);
		Assert.Contains("message OptionsReset", h.Show());
		Do(h, "button " + s_Text.msg_button_no.text);
		// `Level(4, …)` marks levels 0 to 2 as done (`Map` loops i < 3), so `levels[2]` is 1 until
		// the reset.
		Assert.Equal(1, s_Player.levels[2]);
		Do(h, "button " + s_Text.Options_Reset_button.text);
		Do(h, "button " + s_Text.msg_button_yes.text);
		Assert.Equal(0, s_Player.levels[2]);
		s_Player.Load();
		// Loading after Yes shows the wiped progress was saved as well.
		Assert.Equal(0, s_Player.levels[0]);
		Assert.Equal(2, s_Common.isOptionsNow);
	}

	[Fact]
	public void HelpPagesTurnAndStopAtTheEnds()
	{
		HostSession h = Level(4, false);
		Do(h, "button Menu");
		Do(h, "button " + s_Text.igm_button_help.text);
		Assert.Contains("page \"1/7\"", h.Show());
		Assert.Contains("[left] (-3.5,-3.8) disabled", h.Show());
		Do(h, "button left");
		Assert.Contains("page \"1/7\"", h.Show());
		// Seven presses from page 1 would pass page 7, so the button must stop at the last page.
		for (int i = 0; i < 7; i++) Do(h, "button right");
		string s = h.Show();
		Assert.Contains("page \"7/7\"", s);
		Assert.Contains("[right] (3.5,-3.8) disabled", s);
		Assert.Contains(s_Text.help_texts[20].text, s);
		Do(h, "button left");
		Assert.Contains("page \"6/7\"", h.Show());
		Do(h, "button close");
		Assert.Equal(0, s_Common.isHelpNow);
		Assert.Equal(2, s_Common.isIgmNow);
	}

	// the credits open from the paused menu: they scroll on unscaled time, and a tap closes them
	[Fact]
	public void CreditsScrollWhilePausedAndCloseOnTap()
	{
		HostSession h = Options();
		Do(h, "button " + s_Text.Options_Credits_button.text);
		Transform first = GameObject.Find("Credits").transform.Find("scroll").GetChild(0);
		Assert.Equal(s_Text.credits[0].title, first.GetComponent<TMPro.TextMeshPro>().text);
		float y = first.position.y;
		Do(h, "wait 2");
		// In 2 s the first line rises by 1.6 (0.8 a second), compared to one decimal place.
		Assert.Equal(y + 1.6f, first.position.y, 1);
		Assert.Contains(s_Text.credits[0].title, h.Show());
		Do(h, "tap 0 0");
		Assert.Equal(0, s_Common.isCreditsNow);
		Assert.Equal(2, s_Common.isOptionsNow);
	}

	// level 4's tutorial move frees two chained birds: the counter passes `passes` thresholds
	static HostSession Unchain(int before)
	{
		HostSession h = Level(4, true);
		Do(h, "tap 0 -3");
		// The counter is set just before the move. 599 + 2 = 601 passes both 100 and 600 while the
		// award level is still at its fresh value.
		s_Player.award_BirdsUnbounded = before;
		Do(h, "cell 10 5");
		Do(h, "cell 11 4");
		return h;
	}

	[Fact]
	public void TwoThresholdsTwoNoticesInTurn()
	{
		HostSession h = Unchain(599);
		Assert.Contains(" / 100\"", h.Show());
		Assert.Equal(1, s_Player.awards[8]);
		// Two seconds later, the second notice has taken the first one's place and the award level
		// is 2.
		Do(h, "wait 2");
		Assert.Contains("\"" + s_Text.Awards_Texts[8].text + " / 600\"", h.Show());
		Assert.DoesNotContain(" / 100\"", h.Show());
		Assert.Equal(2, s_Player.awards[8]);
		Do(h, "wait 2");
		Assert.DoesNotContain("new award", h.Show());
	}

	// a score medal won at a level's end: its notice over the result, then its slot on the map's awards screen
	[Fact]
	public void MedalAtLevelEndShowsNoticeThenSlot()
	{
		// 19990 is saved before the level, so winning it crosses the 20000 medal threshold.
		HostSession h = Level(1, false, 19990);
		Do(h, "cell 12 6");
		Do(h, "cell 14 3");
		Do(h, "wait 1.5");
		string s = h.Show();
		Assert.Contains("ResultMessage=2", s);
		Assert.Contains("\"" + s_Text.Awards_Texts[1].text + " / 20000\"", s);
		// Reloading the prefs shows the medal was saved as soon as it was won.
		s_Player.Load();
		Assert.Equal(1, s_Player.awards[1]);
		Do(h, "wait 2");
		Do(h, "button " + s_Text.result_button_continue.text);
		Do(h, "button awards");
		s = h.Show();
		Assert.Contains("page \"1/4\"", s);
		Assert.Contains("value \"" + s_Player.score + "/125000\"", s);
		// `slot_2` on the first page must show medal sprite 1.
		s_AwardSlot slot = GameObject.Find("Awards").GetComponent<s_Awards>().slots[0].transform.Find("slot_2").GetComponent<s_AwardSlot>();
		Assert.Same(slot.pMedalSprites[1], slot.medalSprite.sprite);
	}

	[Fact]
	public void AwardsScreenPagesTurnAndStopAtTheEnds()
	{
		// Only level 1 is done here; seed 1 fixes the map's random start.
		HostSession h = Map(2, seed: 1);
		Do(h, "button awards");
		Assert.Contains("[left] (-3.5,-3.8) disabled", h.Show());
		for (int i = 0; i < 4; i++) Do(h, "button right");
		string s = h.Show();
		Assert.Contains("page \"4/4\"", s);
		Assert.Contains("[right] (3.5,-3.8) disabled", s);
		Assert.Contains("\"" + s_Text.Awards_Texts[9].text + "\"", s);
		Do(h, "button left");
		s = h.Show();
		Assert.Contains("page \"3/4\"", s);
		Assert.Contains("\"" + s_Text.Awards_Texts[6].text + "\"", s);
		Do(h, "button close");
		Assert.Equal(0, s_Common.isAwardsNow);
		// Once the screen is closed, a nest tap opens the level panel again.
		Do(h, "nest 2");
		Assert.Equal(2, s_Common.isLevelPanelNow);
	}
}
