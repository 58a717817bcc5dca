using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saved progress, intro/outro, loading screen and sound (issue 17).
public class SavesTests
{
	static void Run(HostSession h, params string[] cmds)
	{
		foreach (string c in cmds)
		{
			string r = h.Command(c);
			Assert.False(r.StartsWith("error") || r.StartsWith("no "), c + ": " + r);
		}
	}

	// as a new process: the prefs file copied to a path the engine has not read yet, then a fresh start
	static HostSession Restart(string prefs = null)
	{
		string f = Path.Combine(Path.GetTempPath(), "saves-" + Guid.NewGuid() + ".prefs");
		if (prefs != null) File.WriteAllText(f, prefs);
		else File.Copy(Environment.GetEnvironmentVariable("GAME_PREFS"), f);
		Environment.SetEnvironmentVariable("GAME_PREFS", f);
		return new HostSession();
	}

	[Fact]
	public void SaveThenLoadRestoresProgressAndOptions()
	{
		// level 1 with the tutorial off and the music at 0.49 (as the options set them), won with the key to the chest
		HostSession h = Play.Enter(1, 1);
		s_Player.music = 0.49f;
		Run(h, "cell 12 6", "cell 14 3", "wait 2");
		Assert.Equal(new[] { 2, 0 }, s_Player.levels.Take(2));
		int score = s_Player.score;
		Assert.True(score > 0);

		h = Restart();
		Assert.Equal(2, s_Player.levels[0]);
		Assert.Equal(score, s_Player.score);
		Assert.False(s_Player.tutorial);
		Assert.Equal(0.49f, s_Player.music, 2);
		Run(h, "button " + s_Text.MM_Start_button.text, "button Skip", "wait 2");
		string s = h.Show();
		Assert.Contains("score \"" + score + "\"", s);
		Assert.Contains("nests (sprite 0 new, 1 done, 2 done with side task): 20000", s);
		Assert.Contains("music music_map", s);
		Assert.Contains("vol 0.49", s);
		Assert.DoesNotContain("Tutorial", s);
	}

	[Fact]
	public void FreshStartHasDefaultsAndTheMenuNight()
	{
		HostSession h = Play.Start();
		Assert.True(s_Player.tutorial);
		Assert.Equal(0.7f, s_Player.music);
		Assert.Equal(0.9f, s_Player.sfx);
		Assert.Contains("sound: music -, ambience ambience_day (0 s, vol 0.9), menu track music_mainmenu", h.Show());
		// the menu track's night part (16-33 s): rain, then day again before the night ends
		Run(h, "wait 16.5");
		Assert.Matches("ambience ambience_rain .*, night$", h.Show());
		Run(h, "wait 17");
		Assert.Matches("ambience ambience_day .*music_mainmenu \\(33.5 s, vol 1\\)$", h.Show());
	}

	[Fact]
	public void WrongLengthStringsResetAsLoadSays()
	{
		// 55 level digits instead of 56, 2 award digits instead of 10; the other values load
		HostSession h = Restart("i score 500\nf music 0.3\ns lev " + new string('1', 55) + "\ns award 12\n");
		Assert.Equal(500, s_Player.score);
		Assert.Equal(0.3f, s_Player.music);
		Assert.All(s_Player.levels, v => Assert.Equal(0, v));
		Assert.All(s_Player.awards, v => Assert.Equal(0, v));
		Run(h, "button " + s_Text.MM_Start_button.text, "button Skip", "wait 2");
		Assert.Contains(": " + new string('0', 56) + ", player at nest 1", h.Show());
	}

	[Fact]
	public void IntroSkipLeadsThroughLoadingScreenToMap()
	{
		HostSession h = Play.Start();
		Run(h, "button " + s_Text.MM_Start_button.text);
		Assert.Equal("Intro", h.Scene);
		// the skip text, pressed for one frame: the loading screen comes, then the map
		GameObject skip = GameObject.Find("skip");
		Input.SetMouse(Camera.main.WorldToScreenPoint(skip.transform.position), true, false);
		Engine.Step(HostSession.Dt);
		Assert.Equal("LoadingScreen", h.Scene);
		h.Run(0.2f);
		Assert.Equal("Map", h.Scene);
		Assert.Equal(0, s_Common.isLoadingScreen);
	}

	[Fact]
	public void LoadingOverlayBlocksInputUntilTheLocationLoads()
	{
		HostSession h = Play.Start("Map");
		Run(h, "wait 1", "nest 1", "button " + s_Text.Map_Start_button.text);
		string s = h.Show();
		Assert.Contains("LoadingScreen=1", s);
		Assert.Contains("loading overlay", s);
		Run(h, "nest 1");
		Assert.Equal(0, s_Common.isLevelPanelNow);
		Run(h, "wait 1");
		Assert.Equal("Location_1", h.Scene);
	}

	[Fact]
	public void MusicChangesBetweenMapAndLevelAndPausesWithTheMenu()
	{
		HostSession h = Restart("i tutorial 0\ns lev 111" + new string('0', 53) + "\n");
		Run(h, "button " + s_Text.MM_Start_button.text, "button Skip", "wait 2");
		Assert.Contains("music music_map", h.Show());
		Run(h, "nest 4", "button " + s_Text.Map_Start_button.text, "wait 2");
		Assert.Equal("Location_2", h.Scene);
		// Level_2_1's <Music>: track 1 for 90 s, then track 2
		Assert.Contains("music music_game_1", h.Show());
		Run(h, "wait 89");
		Assert.Contains("music music_game_2 (", h.Show());
		Run(h, "tap 0 0", "button Menu", "wait 1");
		Assert.Contains("sound: music -, ambience -", h.Show());
		Run(h, "button Continue", "wait 1");
		Assert.Contains("music music_game_2 (2.", h.Show());
		Run(h, "button Menu", "wait 1", "button Map", "wait 1", "button Yes", "wait 1");
		Assert.Contains("music music_map", h.Show());
	}
}
