/*
 * Loads every entry of s_Levels_data.cLevels into one Location_1 session by setting s_Player.level
 * and calling LoadLevel. Each board must have more than 40 active ground cells and more than 3
 * active pieces, and a short Run between loads lets the engine advance.
 */
using UnityEngine;
using Xunit;

// The data (issue 4): every level file loads through the game's own s_Level.LoadLevel → s_LoadLevel.Load.
public class LevelDataTests
{
	[Fact]
	public void EveryLevelLoadsItsBoard()
	{
		HostSession h = Play.Start("Location_1");
		s_Level l = h.Level;
		for (int n = 1; n <= s_Levels_data.cLevels.Length; n++)
		{
			s_Player.level = n;
			l.LoadLevel();
			int ground = 0, pieces = 0;
			for (int x = 0; x < l.levelwidth; x++)
				for (int y = 0; y < l.levelheight; y++)
				{
					if (l.Map[x, y].activeSelf) ground++;
					if (l.Objects[x, y] != null && l.Objects[x, y].activeSelf) pieces++;
				}
			Assert.True(ground > 40 && pieces > 3, "level " + n + ": ground " + ground + ", pieces " + pieces);
			h.Run(0.1f);
		}
	}
}
