/*
 * Runs a new session from the main menu to level 1, first pointing GAME_PREFS at a temp file with
 * a fresh Guid in its name. The asserts follow each scene change: Start into Intro, the Map after
 * five seconds, nest 1's panel, then Location_1 with level 1 loaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start (issue 5): main menu → intro → loading screen → map → nest 1 → Play → level 1 on the board, in-process.
[Collection("engine")]
public class HostStartTests
{
	[Fact]
	public void MenuToFirstLevel()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "host-start-" + Guid.NewGuid() + ".prefs"));
		HostSession h = new HostSession();
		Assert.Equal("Mainmenu", h.Scene);
		Assert.Contains("[" + s_Text.MM_Start_button.text + "]", h.Show());
		Assert.StartsWith("tapped", h.Command("button " + s_Text.MM_Start_button.text));
		Assert.Equal("Intro", h.Scene);
		h.Command("wait 5");
		Assert.Equal("Map", h.Scene);
		h.Command("nest 1");
		Assert.Equal(2, s_Common.isLevelPanelNow);
		h.Command("button " + s_Text.Map_Start_button.text);
		h.Command("wait 3");
		Assert.Null(h.LastError);
		Assert.Equal("Location_1", h.Scene);
		Assert.Equal(1, s_Player.level);
		Assert.NotNull(h.Level.Map[1, 1]);
		Assert.Contains("level 1 (location 1)", h.Show());
	}
}
