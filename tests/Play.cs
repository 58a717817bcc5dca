using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Tests share the one engine: each starts a fresh host session with its own prefs file.
// The helpers the test files share (`using static Play;`).
public static class Play
{
	public static HostSession Start(string scene = null)
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs"));
		return scene == null ? new HostSession() : new HostSession(scene);
	}

	// a command that raises nothing and finds its button
	public static string Do(HostSession h, string line)
	{
		string r = h.Command(line);
		Assert.Null(h.LastError);
		Assert.DoesNotContain("no button", r);
		return r;
	}

	public static s_Object O(s_Level l, int x, int y) { return l.Objects[x, y].GetComponent<s_Object>(); }
	public static char C(HostSession h, int x, int y) { return HostSession.Cell(h.Level, x, y); }

	// a piece put on a cell as the level loader does (pObjects_IdleAnimations index)
	public static void Put(s_Level l, int x, int y, int index)
	{
		O(l, x, y).AssignObject(l.sPrefabs.pObjects_IdleAnimations[index]);
		l.Objects[x, y].SetActive(true);
	}

	// taps cell x,y and records the cells the walking piece passes, frame by frame, until it arrives
	public static List<string> Walk(HostSession h, int x, int y)
	{
		s_Level l = h.Level;
		Vector3 p = Camera.main.WorldToScreenPoint(l.Map[x, y].transform.position);
		Input.SetMouse(p, true, false);
		Engine.Step(HostSession.Dt);
		Input.SetMouse(p, false, true);
		List<string> cells = new List<string>();
		for (int f = 0; f < 90; f++)
		{
			Engine.Step(HostSession.Dt);
			foreach (GameObject m in l.MovedObjects.Where(m => m.activeSelf))
			{
				TPoint c = l.GetLevelClick(m.transform.position);
				if (cells.Count == 0 || cells[cells.Count - 1] != c.X + "," + c.Y) cells.Add(c.X + "," + c.Y);
			}
		}
		return cells;
	}

	// main menu Start, then the Map scene: the intro played out, or skipped
	public static void ToMap(HostSession h, bool skip = false)
	{
		Do(h, "button " + s_Text.MM_Start_button.text);
		if (skip) Do(h, "button " + s_Text.video_skip.text);
		Do(h, skip ? "wait 1" : "wait 5");
		Assert.Equal("Map", h.Scene);
	}

	// a fresh session, saved with the levels before `level` done, then the map;
	// seed: Random.InitState first (-1: none); full: the full version bought, through the store's purchase event
	public static HostSession Map(int level = 1, bool tutorial = false, bool rated = true, int score = 0, bool full = false, int seed = -1, bool skip = false)
	{
		HostSession h = Start();
		if (seed >= 0) UnityEngine.Random.InitState(seed);
		if (full) OpenIABEventManager.TestRaisePurchaseSucceeded("full_game_unlock");
		for (int i = 0; i < level - 1; i++) s_Player.levels[i] = 1;
		s_Player.tutorial = tutorial;
		s_Player.rateAppWasMade = rated;
		s_Player.score = score;
		s_Player.Save();
		ToMap(h, skip);
		return h;
	}

	// taps away the level's story dialog and task popup
	public static void TapAway(HostSession h)
	{
		for (int i = 0; i < 10 && s_Common.isDialogNow + s_Common.isPopupNow != 0; i++) Do(h, "tap 0 -3");
		Assert.Equal(0, s_Common.isDialogNow + s_Common.isPopupNow);
	}

	// Map, then nest `level`, Play and `wait` s: Random.InitState(seed) just before Play, or first of all (seedFirst);
	// unless panels, its dialog and popup are tapped away, nothing selected
	public static HostSession Enter(int level, int seed, bool seedFirst = false, bool tutorial = false, int score = 0, bool full = false, int wait = 3, bool panels = false)
	{
		HostSession h = Map(level, tutorial, true, score, full, seedFirst ? seed : -1);
		Do(h, "nest " + level);
		if (!seedFirst) UnityEngine.Random.InitState(seed);
		Do(h, "button " + s_Text.Map_Start_button.text);
		Do(h, "wait " + wait);
		Assert.Equal(level, s_Player.level);
		if (panels) return h;
		TapAway(h);
		Assert.Equal(-1, h.Level.Checked_x);
		return h;
	}
}
