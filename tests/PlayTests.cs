using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Playing a level (issue 7): select, move along a path, match, the turn cycle; FindPath (arrows, gates) and MatchObjects rules.
[Collection("engine")]
public class PlayTests
{
	// the level entered from the map (no tutorials), its start panels tapped away
	static HostSession Enter(int level) { return Play.Enter(level, level, full: true); }

	// no full-size piece there (an egg may have been laid since)
	static bool Free(s_Level l, int x, int y) { return !l.Objects[x, y].activeSelf || O(l, x, y).small; }

	// the start's random eggs off the board, so no hatching in the next turn depends on where they fell
	static void NoEggs(s_Level l)
	{
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if (O(l, x, y).small) l.Objects[x, y].SetActive(false);
	}

	static List<s_Object> Eggs(s_Level l)
	{
		List<s_Object> r = new List<s_Object>();
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if (l.Objects[x, y].activeSelf && O(l, x, y).small) r.Add(O(l, x, y));
		return r;
	}

	[Fact]
	public void SelectThenMoveAlongPath()
	{
		HostSession h = Enter(1);
		s_Level l = h.Level;
		NoEggs(l);
		h.Command("cell 2 6");
		Assert.Contains(" .*4 .", h.Show());
		Assert.Equal(1, O(l, 2, 6).AnimStage);
		h.Command("cell 2 6");
		Assert.Equal(-1, l.Checked_x);
		Assert.DoesNotContain("*", h.Show());
		h.Command("cell 2 6");
		List<string> cells = Walk(h, 3, 8);
		// one cell a step, the shortest way: 3 steps
		Assert.Equal(4, cells.Count);
		Assert.Equal("2,6", cells[0]);
		Assert.Equal("3,8", cells[3]);
		Assert.Equal(1, s_Player.moves);
		Assert.True(Free(l, 2, 6));
		Assert.Equal(1, O(l, 3, 8).objType);
		Assert.Equal(4, O(l, 3, 8).kind);
		Assert.Null(h.LastError);
	}

	[Fact]
	public void MoveToWalledInCellDoesNothing()
	{
		HostSession h = Enter(1);
		s_Level l = h.Level;
		NoEggs(l);
		// (1,1) has the border, bird 2 at (1,2), and now bird 4 at (2,1) around it
		Put(l, 2, 1, 4);
		h.Command("cell 3 1");
		Assert.Equal(3, l.Checked_x);
		h.Command("cell 1 1");
		Assert.Equal(-1, l.Checked_x);
		Assert.Equal(0, s_Player.moves);
		Assert.True(Free(l, 1, 1));
		Assert.Equal(3, O(l, 3, 1).kind);
		Assert.Contains("   1  . 4 3 1", h.Show());
	}

	[Fact]
	public void MatchOfThreeRemovesAndScores()
	{
		HostSession h = Enter(1);
		s_Level l = h.Level;
		NoEggs(l);
		h.Command("cell 8 3");
		h.Command("cell 6 3");
		Assert.True(Free(l, 4, 3) && Free(l, 5, 3) && Free(l, 6, 3) && Free(l, 8, 3));
		Assert.Equal(3 * (int)TScore.bird_match, s_Player.levelScore);
		Assert.Equal(3, s_Player.birdsMatched[0]);
		// a match ends the move: no turn, nothing spawns
		Assert.Empty(Eggs(l));
		Assert.Equal(0, s_Player.aiMoves);
		h.Command("wait 2");
		Assert.Contains("score 60, moves 1", h.Show());
		Assert.Contains("HUD score 60", h.Show());
	}

	[Fact]
	public void TurnWithoutMatchHatchesAndSpawns()
	{
		HostSession h = Enter(1);
		s_Level l = h.Level;
		NoEggs(l);
		// an egg of colour 2 where it has no colour-2 neighbour, laid as GenerateNewObjects lays one
		O(l, 10, 7).AssignObject(l.sPrefabs.pBirds_EggSprites[1]);
		l.Objects[10, 7].SetActive(true);
		Assert.True(O(l, 10, 7).small);
		h.Command("cell 2 6");
		h.Command("cell 3 8");
		h.Command("wait 3");
		Assert.Equal(1, s_Player.aiMoves);
		s_Object b = O(l, 10, 7);
		Assert.True(l.Objects[10, 7].activeSelf && b.objType == 1 && b.kind == 2 && !b.small && !b.growing);
		Assert.Equal(0, l.GrowEggsCount);
		List<s_Object> eggs = Eggs(l);
		Assert.Equal(l.birdsGenerationCount, eggs.Count);
		// <Birds Kinds="1-1-1-1-0-0">: colours 1 to 4 only
		Assert.All(eggs, e => Assert.InRange(e.kind, 1, 4));
		Assert.Equal('2', C(h, 10, 7));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void FindPathEntersArrowsOnlyFromTheirSide()
	{
		HostSession h = Enter(15);
		s_Level l = h.Level;
		NoEggs(l);
		Assert.Equal("^^^^1141", string.Concat(new[] { 4, 5, 6, 7 }.Select(y => C(h, 15, y))) + C(h, 16, 5) + C(h, 16, 8) + C(h, 14, 8) + C(h, 14, 5));
		// the '^' column is entered only from (15,8) below, which the birds at (14,8) and (16,8) wall off from (16,5)
		h.Command("cell 16 5");
		h.Command("cell 15 4");
		Assert.Equal(0, s_Player.moves);
		Assert.Equal("", Path(l, 16, 5, 15, 4));
		// a piece on the arrow cell (15,7) closes the column: no way through it to (15,6)
		Put(l, 15, 7, 6);
		Assert.Equal("", Path(l, 16, 8, 15, 6));
		l.Objects[15, 7].SetActive(false);
		// from (16,8) the way into (15,6) is up through (15,8),(15,7), not sideways from (16,6)
		h.Command("cell 16 8");
		Assert.Equal(new[] { "16,8", "15,8", "15,7", "15,6" }, Walk(h, 15, 6));
		Assert.Equal(1, O(l, 15, 6).kind);
	}

	[Fact]
	public void FindPathGatesBlockWhenClosedAndKeysAreWalkable()
	{
		HostSession h = Enter(38);
		s_Level l = h.Level;
		NoEggs(l);
		// column 8 parts the board: open gate (8,2), ground (8,4), closed gate (8,6); (7,2) is walled in on the left
		Assert.Equal("g.G", "" + C(h, 8, 2) + C(h, 8, 4) + C(h, 8, 6));
		Put(l, 8, 4, 0);
		Assert.Equal("7,4 8,4 9,4", Path(l, 7, 4, 9, 4));
		Put(l, 8, 4, 1);
		Assert.Equal("7,2 8,2 9,2", Path(l, 7, 2, 9, 2));
		Assert.Equal("", Path(l, 7, 6, 9, 6));
		// a turn's gate count flips both (period 1)
		l.UpdateAllGates();
		Assert.Equal("7,6 8,6 9,6", Path(l, 7, 6, 9, 6));
		Assert.Equal("", Path(l, 7, 2, 9, 2));
	}

	static string Path(s_Level l, int x1, int y1, int x2, int y2)
	{
		TAlgResult r = l.sAlg.FindPath(F.Point(x1, y1), F.Point(x2, y2));
		return r.PathWasFound ? string.Join(" ", r.Path.Select(p => p.X + "," + p.Y)) : "";
	}

	// the groups MatchObjects finds, as "colour:cells" sorted
	static string Groups(s_Level l)
	{
		return string.Join(" | ", l.sAlg.MatchObjects().ObjectsGroups.Select(g => g.groupColor + ":" + string.Join(" ", g.Group.Select(c => c.pX + "," + c.pY).OrderBy(s => s))));
	}

	[Fact]
	public void MatchObjectsGroupsWildcardsAndBonusGroups()
	{
		HostSession h = Enter(1);
		s_Level l = h.Level;
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) l.Objects[x, y].SetActive(false);
		// an L of three colour 1 is a group; two in a row is not
		Put(l, 2, 2, 1); Put(l, 3, 2, 1); Put(l, 3, 3, 1);
		Put(l, 6, 2, 2); Put(l, 7, 2, 2);
		Assert.Equal("1:2,2 3,2 3,3", Groups(l));
		// a bomb (25) between one colour-3 bird and two colour-4 birds: the colour-3 try fails and gives it back
		Put(l, 10, 5, 3); Put(l, 11, 5, 25); Put(l, 12, 5, 4); Put(l, 12, 6, 4);
		// a bound colour-2 bird (8) completes the pair at (6,2),(7,2)
		Put(l, 8, 2, 8);
		Assert.Equal("1:2,2 3,2 3,3 | 2:6,2 7,2 8,2 | 4:11,5 12,5 12,6", Groups(l));
		// three bonuses of mixed kinds make a colour-0 group; a hamburger (29) never joins
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) l.Objects[x, y].SetActive(false);
		Put(l, 2, 7, 25); Put(l, 3, 7, 26); Put(l, 4, 7, 28); Put(l, 5, 7, 29);
		Put(l, 14, 7, 27); Put(l, 15, 7, 29); Put(l, 16, 7, 29);
		Assert.Equal("0:2,7 3,7 4,7", Groups(l));
	}
}
