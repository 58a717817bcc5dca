/*
 * Plays the HUD, task popup, story dialogs and tutorials through a HostSession, checking Show
 * output, sprite names and the static state on s_Tutorial, s_Common and s_Player. ToMap starts a
 * fresh player with the map tutorial up. AtLevel enters level n from a save with the earlier
 * levels done, leaving its dialog or popup showing. Stage returns the tutorial index and stage as
 * one string such as "Match 1", after asserting that Show prints the same pair. Blinks reports
 * whether a cell's ground sprite is one the current tutorial step flashes.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// The level's HUD, side tasks, task popup and story dialogs (issue 12); tutorials on the map and in levels (issue 15).
[Collection("engine")]
public class GuideTests
{
	/// <summary>
	/// Each line goes through Do in order, so one call can chain taps, buttons and waits.
	/// </summary>
	static void Run(HostSession h, params string[] lines) { foreach (string l in lines) Do(h, l); }

	// main menu, the intro, the map: a fresh player, so the map tutorial is up
	static HostSession ToMap() { return Map(tutorial: true, rated: false, seed: 7); }

	// a save with the levels before n done, then the map, nest n and Play: its dialog or popup still up
	static HostSession AtLevel(int n, bool tutorial)
	{
		HostSession h = Enter(n, 7, seedFirst: true, tutorial: tutorial, full: true, wait: 6, panels: true);
		// A test fails here if the map or the panels left the session anywhere but level n.
		Assert.Contains("level " + n + " (", h.Show());
		return h;
	}

	static s_GameInterface Gi() { return GameObject.Find("GameInterface").GetComponent<s_GameInterface>(); }

	static string Stage(HostSession h)
	{
		// The assert ties the static tutorial fields to what Show prints, so a HUD that lags
		// behind the state fails as well as a wrong stage.
		Assert.Contains("Tutorial=2 (" + s_Tutorial.index + " stage " + s_Tutorial.stage + ")", h.Show());
		return s_Tutorial.index + " " + s_Tutorial.stage;
	}

	static bool Blinks(HostSession h, int x, int y)
	{
		// Array.IndexOf gives -1 when the sprite at (x,y) is not among blinkLinks, so only flashed
		// cells return true.
		return Array.IndexOf(s_Tutorial.blinkLinks, h.Level.Map[x, y].GetComponent<SpriteRenderer>()) >= 0;
	}

	[Fact]
	public void MapTutorialTwoSteps()
	{
		HostSession h = ToMap();
		Assert.Equal("Map 0", Stage(h));
		Assert.Contains("\"Tap the first nest.\"", h.Show());
		// Tapping nest 1 moves the map tutorial to stage 1, the Play hint. Play then ends the
		// tutorial and loads Location_1 with no Tutorial object left.
		Do(h, "nest 1");
		Assert.Equal("Map 1", Stage(h));
		Assert.Contains("\"Tap Play to start the level.\"", h.Show());
		Run(h, "button Play", "wait 3");
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Assert.Equal("Location_1", h.Scene);
		Assert.Null(GameObject.Find("Tutorial"));
	}

	[Fact]
	public void DialogLinesThenPopup()
	{
		HostSession h = ToMap();
		Run(h, "nest 1", "button Play", "wait 3");
		// The dialog component is kept across taps, so later asserts see its avatar and voice
		// change in place.
		s_Dialog d = Gi().dialog.GetComponent<s_Dialog>();
		string s = h.Show();
		Assert.Contains("Dialog=2", s);
		Assert.Contains("\"" + s_Text.dialogs[0][0].text + "\"", s);
		Assert.Equal("avatar_1", d.avatar.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("voice_1", d.voice.clip.name);
		// the HUD under it: level, score, task 1 and task 2 with their icons
		Assert.Contains("level \"1\"", s);
		Assert.Contains("task 1: 0/1 | task 2 (Moves 15): 0/15 | HUD score 0", s);
		Assert.Equal("task1_nestling", Gi().task1icon.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Same(Gi().pTask2icons[1], Gi().task2icon.GetComponent<SpriteRenderer>().sprite);

		// A tap at (1,8) advances the dialog by one line. After the first tap the second line is
		// shown, and no popup is up yet.
		Do(h, "cell 1 8");
		s = h.Show();
		Assert.Contains("\"" + s_Text.dialogs[0][1].text + "\"", s);
		Assert.DoesNotContain(s_Text.dialogs[0][0].text, s);
		Assert.Equal("avatar_2", d.avatar.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("voice_2", d.voice.clip.name);
		Assert.Equal(0, s_Common.isPopupNow);

		// After the last line the dialog closes and the task popup opens with both task texts.
		Do(h, "cell 1 8");
		s = h.Show();
		Assert.Contains("Popup=2", s);
		Assert.DoesNotContain("Dialog=", s);
		Assert.Contains("task1 \"Save 1 nestling\"", s);
		Assert.Contains("task2 \"Finish in 15 moves or fewer\"", s);
		Assert.False(Gi().dialog.activeSelf);
	}

	[Fact]
	public void NoDialogPopupAtOnceAndTaskButtonReopensIt()
	{
		HostSession h = AtLevel(4, false);
		string s = h.Show();
		Assert.Contains("Popup=2", s);
		Assert.Contains("task2 \"Unchain all the birds\"", s);
		Assert.Contains("task 2 (BoundedBirds 0): 7", s);
		Assert.Same(Gi().pTask2icons[10], Gi().task2icon.GetComponent<SpriteRenderer>().sprite);
		// A tap at (16,1) closes the popup, and Tasks reopens it. Closing it again leaves no
		// tutorial and no picked bird (Checked_x is -1).
		Do(h, "cell 16 1");
		Assert.DoesNotContain("task2 \"", h.Show());
		Assert.Equal(0, s_Common.isPopupNow);
		Do(h, "button Tasks");
		s = h.Show();
		Assert.Contains("Popup=2", s);
		Assert.Contains("task1 \"Save 2 nestlings\"", s);
		Do(h, "cell 16 1");
		Assert.Equal(0, s_Common.isPopupNow);
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Assert.Equal(-1, h.Level.Checked_x);
	}

	[Fact]
	public void SideTaskCompletesMidLevel()
	{
		// level 9: chase away 1 cat; the kind-3 cat at (4,2) has birds of colour 2 at (4,1) and (3,2)
		HostSession h = AtLevel(9, false);
		// The first tap closes the popup, then the bird at (8,2) drops at (5,2) beside the cat.
		// The side task completes at once: state 2, the completed animation, no result message,
		// and task 1 still 0/2.
		Run(h, "cell 16 8", "cell 8 2", "cell 5 2", "wait 3");
		Assert.Contains("task 2 (Cats 1): 1/1", h.Show());
		Assert.Equal(2, s_Player.task2state);
		Assert.True(Gi().taskPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("panel_task_completed"));
		Assert.Equal(0, s_Common.isResultMessageNow);
		Assert.Contains("0/2", Gi().task1value.GetComponent<TMPro.TextMeshPro>().text);
	}

	[Fact]
	public void SideTaskFailsAtTheEnd()
	{
		// level 3: score 1500; two keys to two chests win it with far less
		HostSession h = AtLevel(3, false);
		// Three taps clear the dialog and popup, then one key reaches a chest. The score task is
		// not failed yet (state 0, stop animation) and fails only when the second key ends the
		// level, leaving levels[2] at 1.
		Run(h, "cell 16 5", "cell 16 5", "cell 16 5", "cell 14 3", "cell 14 2", "wait 3");
		Assert.Contains("task 1: 1/2", h.Show());
		Assert.Equal(0, s_Player.task2state);
		Assert.True(Gi().taskPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("panel_task_stop"));
		Run(h, "cell 13 8", "cell 13 1", "wait 3");
		string s = h.Show();
		Assert.Contains("ResultMessage=2", s);
		Assert.Contains("task2Value \"Not completed\"", s);
		Assert.Equal(1, s_Player.task2state);
		Assert.True(Gi().taskPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("panel_task_uncompleted"));
		Assert.Equal(1, s_Player.levels[2]);
	}

	[Fact]
	public void EmptiedBoardIsAllClean()
	{
		// level 8: clear 80% of the field; all but three birds taken off, then matched
		HostSession h = AtLevel(8, false);
		TapAway(h);
		s_Level l = h.Level;
		// With every piece off, moving (4,1) to (3,1) lines up three colour-1 birds from (1,1) to
		// (3,1). Matching them empties the board, so the cleared share reads 100%.
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) l.Objects[x, y].SetActive(false);
		Put(l, 1, 1, 1); Put(l, 2, 1, 1); Put(l, 4, 1, 1);
		Run(h, "cell 4 1", "cell 3 1", "wait 3");
		Assert.Contains("task 2 (ClearField 80): 100%", h.Show());
		Assert.Equal(2, s_Player.task2state);
	}

	[Fact]
	public void Level1TutorialToItsEnd()
	{
		HostSession h = ToMap();
		// After the two dialog taps no tutorial runs yet. The third tap closes the popup, and one
		// second later stage Match 0 is up.
		Run(h, "nest 1", "button Play", "wait 3", "cell 1 8", "cell 1 8");
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Run(h, "cell 1 8", "wait 1");
		Assert.Equal("Match 0", Stage(h));
		Do(h, "cell 1 8");
		Assert.Equal("Match 1", Stage(h));
		Assert.True(Blinks(h, 8, 3));
		// a bird the step does not point at is refused
		Do(h, "cell 7 5");
		Assert.Equal("Match 1", Stage(h));
		Assert.Equal(-1, h.Level.Checked_x);
		Do(h, "cell 8 3");
		Assert.Equal("Match 2", Stage(h));
		Assert.True(Blinks(h, 6, 3));
		Do(h, "cell 6 3");
		// Moves reaches 1 as soon as the drop is made; the wait lets the match finish and the step
		// move on to Match 3.
		Assert.Equal(1, s_Player.moves);
		Do(h, "wait 3");
		Assert.Equal("Match 3", Stage(h));
		Do(h, "cell 1 8");
		Assert.Equal("Match 4", Stage(h));
		Assert.True(Blinks(h, 7, 5));
		// From stage 4, this one move takes the tutorial straight to stage 6 and leaves (4,5)
		// empty.
		Run(h, "cell 7 5", "cell 4 4", "wait 3");
		Assert.Equal("Match 6", Stage(h));
		Assert.Equal('.', C(h, 4, 5));
		Do(h, "cell 1 8");
		Assert.Equal("Match 7", Stage(h));
		Do(h, "cell 1 8");
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.DoesNotContain("Tutorial=", h.Show());
	}

	[Fact]
	public void Level2TutorialStartsAtTheCats()
	{
		HostSession h = AtLevel(2, true);
		// On level 2, two taps and a short wait bring up MatchCat2 stage 0 with the cat and two
		// other cells flashing. The next tap points at (12,5).
		Run(h, "cell 16 5", "cell 16 5", "wait 1");
		Assert.Equal("MatchCat2 0", Stage(h));
		Assert.Contains("\"Cats! They keep the birds away. Tap to continue.\"", h.Show());
		Assert.Equal('c', C(h, 15, 3));
		Assert.True(Blinks(h, 15, 3) && Blinks(h, 4, 2) && Blinks(h, 1, 7));
		Do(h, "cell 16 5");
		Assert.Equal("MatchCat2 1", Stage(h));
		Assert.True(Blinks(h, 12, 5));
	}

	[Fact]
	public void NoTutorialWithTheCheckboxOff()
	{
		HostSession h = ToMap();
		Run(h, "nest 1", "button Play", "wait 3", "cell 1 8", "cell 1 8", "cell 1 8", "wait 1");
		Assert.Equal("Match 0", Stage(h));
		// This route turns the tutorial checkbox off in Options and returns to the map. With
		// s_Player.tutorial false, nest 1 and level 1 run with no tutorial, and the popup closes
		// after the dialog.
		Run(h, "button Menu", "button Options", "button checkbox", "button Back", "button Map", "button Yes", "wait 5");
		Assert.False(s_Player.tutorial);
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Assert.Contains("nests", h.Show());
		Run(h, "nest 1");
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Run(h, "button Play", "wait 3", "cell 1 8", "cell 1 8", "cell 1 8");
		Assert.Equal(0, s_Common.isPopupNow);
		Assert.Equal(0, s_Tutorial.isTutorialNow);
		Assert.DoesNotContain("Tutorial=", h.Show());
	}
}
