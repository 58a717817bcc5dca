/*
 * Drives whole levels through a HostSession with typed commands (cell, wait, button), then checks
 * player state, saved prefs and the text Show prints. Enter reaches a level with its start panels
 * gone, Put and Lay overwrite board cells from one character per piece, and Move does one
 * pick-and-drop followed by a wait, so the board has settled before a test asserts. The bonus
 * tests use level 20: they Lay a known board and drop the bonus at (2,2) on a target cell, and
 * each test traces which cells that clears.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The end of a level (issue 9): keys and chests, win, loss, result screen, Continue, Replay, the outro;
// bonuses and the boss (issue 10). Bonus tests lay a known board on a level and move the bonus as a player does.
[Collection("engine")]
public class EndgameTests
{
	// the levels before `level` done (no tutorials, all packs), the level entered from the map, its start panels tapped away
	static HostSession Enter(int level)
	{
		HostSession h = Play.Enter(level, 1, full: true);
		// No move is sent until CheckMouseBlock reports 0, so a panel still catching taps fails
		// the test here and not at a later, confusing assert.
		Assert.Equal(0, s_Common.CheckMouseBlock());
		return h;
	}

	// a piece as the level loader puts it: k key, 1-6 birds, b bound bird (colour 2), r crow, W wall, B R L P H bonuses; '.' empty
	static void Put(s_Level l, int x, int y, char c)
	{
		if (c == '.') { l.Objects[x, y].SetActive(false); return; }
		// 'W' asks the level for the wall index that fits its location and cell, 'r' gives 18 and
		// 'b' gives 8. 'k' through '6' give their place in "k123456", so 'k' is 0 and '3' is 3. A
		// bonus letter gives 25 plus its place in "BRLPH", so 'L' becomes 27.
		Play.Put(l, x, y, c == 'W' ? l.GetWallIndex(l.location, x, y, false) : c == 'r' ? 18 : c == 'b' ? 8 : "k123456".IndexOf(c) >= 0 ? "k123456".IndexOf(c) : 25 + "BRLPH".IndexOf(c));
		O(l, x, y).AnimStage = 0;
	}

	// the whole board, rows y = 1..8 of x = 1..16 as `show` prints them
	static void Lay(s_Level l, params string[] rows)
	{
		// Rows past the given strings are emptied, so a six-row Lay clears rows 7 and 8. Each
		// given string needs at least 16 characters, because x - 1 runs up to 15.
		for (int y = 1; y < 9; y++) for (int x = 1; x < 17; x++) Put(l, x, y, y <= rows.Length ? rows[y - 1][x - 1] : '.');
	}

	/// <summary>
	/// The wait after the drop lets matches, bonuses and result panels finish before the caller
	/// asserts; the chest test passes 2 for its first move.
	/// </summary>
	static void Move(HostSession h, int ax, int ay, int bx, int by, float wait = 3)
	{
		h.Command("cell " + ax + " " + ay);
		h.Command("cell " + bx + " " + by);
		h.Command("wait " + wait);
	}

	static int Birds(s_Level l, int colour)
	{
		int n = 0;
		// A cell counts only when its piece is active, has objType 1 and has the given kind, so
		// other pieces of the same kind are left out.
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if (l.Objects[x, y].activeSelf && O(l, x, y).objType == 1 && O(l, x, y).kind == colour) n++;
		return n;
	}

	[Fact]
	public void KeyOpensATwoLockChestOverTwoMoves()
	{
		HostSession h = Enter(6);
		s_Level l = h.Level;
		Assert.Equal(1, O(l, 15, 1).kind);
		// One key takes one lock: the chest at (15,1) stays active, its kind goes from 1 to 0 and
		// two nestlings are still owed. The second key opens it.
		Move(h, 14, 3, 15, 1, 2);
		Assert.True(l.Objects[15, 1].activeSelf);
		Assert.Equal(0, O(l, 15, 1).kind);
		Assert.Equal(2, s_Player.nestlings_left);
		Move(h, 9, 7, 15, 1);
		Assert.False(l.Objects[15, 1].activeSelf);
		Assert.Equal(1, s_Player.nestlings_left);
		Assert.Contains("task1value \"1/2\"", h.Show());
		Assert.True(s_Player.levelScore > 0);
		Assert.Null(h.LastError);
	}

	[Fact]
	public void WinSavesTheLevelAndContinueOpensTheNextNest()
	{
		HostSession h = Enter(1);
		// Level 1 has a single nestling, so this one key move to the chest wins the level and puts
		// up the result message (state 2).
		Move(h, 12, 6, 14, 3);
		Assert.Equal(2, s_Common.isResultMessageNow);
		string s = h.Show();
		Assert.Contains("task1Value \"1/1\"", s);
		Assert.Contains("task2Value \"" + s_Text.result_task_completed.text + "\"", s);
		// levels[0] becomes 2, the value the map legend calls done with side task. The "lev" prefs
		// string starts "20", and the map later prints 20000.
		Assert.Equal(2, s_Player.levels[0]);
		Assert.Equal(s_Player.levelScore, s_Player.score);
		Assert.Equal(s_Player.score, PlayerPrefs.GetInt("score"));
		Assert.StartsWith("20", PlayerPrefs.GetString("lev"));
		h.Command("button " + s_Text.result_button_continue.text);
		Assert.Equal(0, s_Common.isResultMessageNow);
		Assert.NotNull(h.Map);
		Assert.Null(GameObject.Find("Game"));
		Assert.Contains("20000", h.Show());
		Assert.Contains("player at nest 2", h.Show());
		h.Command("nest 2");
		Assert.Equal(2, s_Common.isLevelPanelNow);
		Assert.Equal(2, s_Player.level);
		Assert.Null(h.LastError);
	}

	// an unpaid player at level 6 (two nestlings); the interstitial between levels comes from level 4 on
	[Fact]
	public void FullBoardLosesAndReplayStartsAgain()
	{
		HostSession h = Play.Enter(6, 1);
		s_Level l = h.Level;
		// no two touching birds share a colour; (8,4) is left free
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) Put(l, x, y, (char)('1' + (x + 3 * y) % 6));
		Put(l, 8, 4, '.');
		// Moving (7,4) into the only gap makes no match, and this single move must end the level
		// as a loss.
		Move(h, 7, 4, 8, 4);
		Assert.Equal(2, s_Common.isResultMessageNow);
		Assert.Contains("task1Value \"0/2\"", h.Show());
		Assert.Contains("task2Value \"" + s_Text.result_gameover.text + "\"", h.Show());
		Assert.Equal(0, s_Player.score);
		Assert.Equal(0, s_Player.levels[5]);
		// "lev" shows 1 for the five levels Enter marked done and 0 for level 6, because a loss
		// saves nothing for it.
		Assert.StartsWith("111110", PlayerPrefs.GetString("lev"));
		// The recorded ad calls are cleared first, so the next assert sees only what Replay asks
		// for: one show(3), since this is level 6.
		AppodealAds.Unity.Api.Appodeal.Asked.Clear();
		h.Command("button " + s_Text.result_button_replay.text);
		Assert.Equal(new[] { "show(3)" }, AppodealAds.Unity.Api.Appodeal.Asked);
		Assert.Equal(0, s_Common.isResultMessageNow);
		Assert.Equal(0, s_Player.moves);
		// Replay rebuilds the level: the pieces at (14,3) and (15,1) have objType 2 and 3 again,
		// moves are 0 and both nestlings are owed.
		Assert.Equal(2, O(l, 14, 3).objType);
		Assert.Equal(3, O(l, 15, 1).objType);
		Assert.Equal(2, s_Player.nestlings_left);
		Assert.Null(h.LastError);
	}

	[Fact]
	public void BombBurnsItsNeighboursAndSetsOffAnotherBomb()
	{
		HostSession h = Enter(20);
		s_Level l = h.Level;
		// Row 3 holds the wall (7,3), the crow (8,3) and a second bomb (9,3). Row 5 holds the
		// bound bird (7,5) and birds (8,5) and (9,5). The second bomb's ring takes (10,2), but
		// (12,2) is three columns from it.
		Lay(l, "................", ".B.......3.3....", "......WrB.......", "................", "......b14.......", ".......1........");
		Move(h, 2, 2, 8, 4);
		Assert.Equal(2, s_Player.bonusesUsed);
		Assert.Equal(2, s_Player.award_BonusesActivated);
		// wall (7,3), crow (8,3), bird (9,5) and, by the second bomb, (10,2) are gone; (12,2) is out of reach
		foreach (var p in new[] { (7, 3), (8, 3), (9, 3), (9, 5), (10, 2), (8, 5), (8, 6) }) Assert.Equal('.', C(h, p.Item1, p.Item2));
		Assert.Equal('3', C(h, 12, 2));
		// the bound bird is freed
		Assert.Equal('2', C(h, 7, 5));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void RocketsHitEverythingInTheRowAndColumn()
	{
		HostSession h = Enter(20);
		s_Level l = h.Level;
		// Dropped at (8,4), the rocket acts on row 4 and column 8. Those lines cross the bird
		// (8,1), the crow (3,4), the bird (12,4) and the wall (8,7), while (12,6) lies on neither.
		Lay(l, ".......3........", ".R..............", "................", "..r...1....2....", "......1.........", "...........2....", ".......W........");
		Move(h, 2, 2, 8, 4);
		Assert.Equal(1, s_Player.bonusesUsed);
		foreach (var p in new[] { (8, 1), (3, 4), (12, 4), (8, 7) }) Assert.Equal('.', C(h, p.Item1, p.Item2));
		Assert.Equal('2', C(h, 12, 6));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void LightningShocksBirdsOfTheGroupColour()
	{
		HostSession h = Enter(20);
		s_Level l = h.Level;
		// The lightning dropped at (8,4) touches the colour-2 pair (7,4),(7,5), so 11 minus that
		// pair leaves 9, and each strike takes one more. The colour-1 bird at (12,5) is untouched.
		Lay(l, ".........2......", ".L..2......2....", ".............2..", "......2.........", "......2....1...2", ".2..............", ".............2..", "...2.....2......");
		Assert.Equal(11, Birds(l, 2));
		Move(h, 2, 2, 8, 4);
		Assert.Equal(1, s_Player.bonusesUsed);
		Assert.Equal(9 - s_Consts.bonus_3_lightnings_count, Birds(l, 2));
		Assert.Equal('1', C(h, 12, 5));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void PaintRepaintsBirdsOfOtherColours()
	{
		HostSession h = Enter(20);
		s_Level l = h.Level;
		// Besides the colour-3 pair at (7,4),(7,5), the board has five birds of other colours: 1,
		// 6, 2, 4 and 5. All five turn to colour 3, and the crow at (12,5) keeps its place.
		Lay(l, ".........1......", ".P..6...........", "...........2....", "......3.........", "......3....r....", ".............4..", "..5.............");
		Move(h, 2, 2, 8, 4);
		Assert.Equal(5, Birds(l, 3));
		Assert.Equal(5, s_Player.award_BirdsPainted);
		Assert.Equal('r', C(h, 12, 5));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void ThreeTouchingBonusesGoOffAndFailNoBonuses()
	{
		HostSession h = Enter(12);
		s_Level l = h.Level;
		Assert.Equal(TTask.NoBonuses, l.taskIndex);
		// The lightning dropped at (9,4) sits next to the rocket (8,4), which sits next to the
		// bomb (7,4), so all three go off from one move. Level 12's NoBonuses task then reads 3/0
		// and fails (task2state 1).
		Lay(l, "................", ".L......1.......", "................", "......BR........");
		Move(h, 2, 2, 9, 4);
		Assert.Equal(3, s_Player.bonusesUsed);
		Assert.Equal(3, s_Player.award_BonusesActivated);
		foreach (int x in new[] { 7, 8, 9 }) Assert.Equal('.', C(h, x, 4));
		Assert.Equal(1, s_Player.task2state);
		Assert.Contains("task2value \"3/0\"", h.Show());
		Assert.Null(h.LastError);
	}

	[Fact]
	public void LastBossFedAsleepWinsAndContinueLeadsToTheOutro()
	{
		HostSession h = Enter(56);
		s_Level l = h.Level;
		Assert.True(l.boss);
		// Each round puts a fresh 'H' bonus at (10,2) and drops it on (9,2). The player's
		// boss_health rises by one per round until it equals the level's boss_health.
		for (int i = 1; i <= l.boss_health; i++)
		{
			Put(l, 10, 2, 'H');
			Move(h, 10, 2, 9, 2);
			Assert.Equal(i, s_Player.boss_health);
			Assert.Contains("task1value \"" + i + "/" + l.boss_health + "\"", h.Show());
		}
		h.Command("wait 5");
		Assert.Equal(2, s_Common.isResultMessageNow);
		Assert.Contains("task1Title \"" + s_Text.result_boss_defeated.text + "\"", h.Show());
		// levels[55] is level 56. Continue then goes to the Outro, sets and saves the finished
		// flag, and after five seconds returns to the main menu.
		Assert.True(s_Player.levels[55] >= 1);
		h.Command("button " + s_Text.result_button_continue.text);
		Assert.Equal("Outro", h.Scene);
		Assert.True(s_Player.gameWasFinished);
		Assert.Equal(1, PlayerPrefs.GetInt("gamewasfinished"));
		h.Command("wait 5");
		Assert.Equal("Mainmenu", h.Scene);
		h.Command("button " + s_Text.MM_Start_button.text);
		h.Command("wait 3");
		Assert.Equal("Map", h.Scene);
		// Start from the main menu leads to the Map here with the player object inactive.
		Assert.False(h.Map.player.activeSelf);
		Assert.Null(h.LastError);
	}
}
