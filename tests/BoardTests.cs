using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Board pieces (issues 8 and 11): cats dropped, walking, jumping and matched; walls, crows, bound birds, gates.
[Collection("engine")]
public class BoardTests
{
	// the level entered from the map (no tutorials), its start panels tapped away; then no spawns at all
	// (eggs land where an unseeded shuffle puts them), so only the player's moves and the pieces under test change the board
	static HostSession Enter(int level)
	{
		HostSession h = Play.Enter(level, level, full: true);
		s_Level l = h.Level;
		l.birdsGenerationCount = 0;
		l.boundedBirds_MaxAtOneTime = l.crows_MaxAtOneTime = l.walls_1_MaxAtOneTime = l.walls_2_MaxAtOneTime = 0;
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if (O(l, x, y).small) l.Objects[x, y].SetActive(false);
		return h;
	}

	// a turn without a match: a colour-6 bird (no level here spawns that colour) steps from a to b
	static void Turn(HostSession h, int ax, int ay, int bx, int by)
	{
		if (!h.Level.Objects[ax, ay].activeSelf) Put(h.Level, ax, ay, 6);
		int moves = s_Player.moves;
		h.Command("cell " + ax + " " + ay);
		h.Command("cell " + bx + " " + by);
		h.Command("wait 2");
		Assert.Equal(moves + 1, s_Player.moves);
		Assert.Equal('6', C(h, bx, by));
	}

	[Fact]
	public void CatDropEndsAsCatOnTheBoard()
	{
		HostSession h = Enter(3);
		s_Level l = h.Level;
		// <Cat Kind="2"> at a random cell, with its shadow: it waits for the next turn
		s_Droped_Cat d = l.DropedCats.Single().GetComponent<s_Droped_Cat>();
		Assert.Equal(2, d.stage);
		int x = Enumerable.Range(1, 16).Single(i => Enumerable.Range(1, 8).Any(j => C(h, i, j) == 's'));
		int y = Enumerable.Range(1, 8).Single(j => C(h, x, j) == 's');
		Assert.Same(d.gameObject, l.Map[x, y].GetComponent<s_Block>().newcat);
		Turn(h, 5, 1, 6, 1);
		Assert.Equal('c', C(h, x, y));
		Assert.Equal(2, O(l, x, y).kind);
		Assert.Equal("event_drop_key", O(l, x, y).info.event_name);
		Assert.All(l.DropedCats, c => Assert.True(c == null));
		Assert.True(l.Map[x, y].GetComponent<s_Block>().newcat == null);
		Assert.Equal(1, l.GetCatsCountAll());
		Assert.Null(h.LastError);
	}

	[Fact]
	public void WalkingCatStepsToTheFreeNeighbour()
	{
		HostSession h = Enter(13);
		s_Level l = h.Level;
		// the kind-4 cat at (7,8): keys left and right of it, so (7,7) above is its one way
		Assert.Equal('c', C(h, 7, 8));
		Assert.Equal(4, O(l, 7, 8).kind);
		Put(l, 6, 8, 0);
		Put(l, 8, 8, 0);
		Turn(h, 10, 6, 11, 6);
		Assert.Equal('.', C(h, 7, 8));
		Assert.Equal('c', C(h, 7, 7));
		Assert.Equal(4, O(l, 7, 7).kind);
		Assert.All(l.MovingCats, c => Assert.True(c == null));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void JumpingCatJumpsEverySecondTurnToAFreeCell()
	{
		HostSession h = Enter(14);
		s_Level l = h.Level;
		// the rule's two start cats off the board: only the kind-5 cat of the map, at (14,8), is left
		Assert.All(l.DropedCats, c => Assert.True(c == null));
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if ((x != 14 || y != 8) && C(h, x, y) == 'c') l.Objects[x, y].SetActive(false);
		Assert.Equal(5, O(l, 14, 8).kind);
		Turn(h, 6, 3, 7, 3);
		Assert.Equal('c', C(h, 14, 8));
		Turn(h, 7, 3, 6, 3);
		Assert.Equal('.', C(h, 14, 8));
		List<TPoint> cats = new List<TPoint>();
		for (int x = 1; x < 17; x++) for (int y = 1; y < 9; y++) if (C(h, x, y) == 'c') cats.Add(F.Point(x, y));
		TPoint t = Assert.Single(cats);
		Assert.Equal(5, O(l, t.X, t.Y).kind);
		// it lands where its four neighbours are free ground
		for (int i = 0; i < 4; i++) Assert.Equal('.', C(h, t.X + F.dir[i].X, t.Y + F.dir[i].Y));
		Assert.Null(h.LastError);
	}

	[Fact]
	public void CatMatchedByBirdsLeavesItsKey()
	{
		HostSession h = Enter(2);
		s_Level l = h.Level;
		Assert.Equal("3c", "" + C(h, 15, 2) + C(h, 15, 3));
		// a second colour-3 bird next to the kind-2 cat: two are enough
		h.Command("cell 12 5");
		h.Command("cell 14 3");
		// the bird beside the cat picked up while the other walks: the cat takes it, and the pick with it
		h.Command("cell 15 2");
		h.Command("wait 2");
		Assert.Equal(-1, l.Checked_x);
		Assert.Equal('k', C(h, 15, 3));
		Assert.Equal("..", "" + C(h, 15, 2) + C(h, 14, 3));
		Assert.Equal(1, s_Player.catsWereKilled);
		// s_Object.Killcat scores a kind-2 cat as wall_destroy
		Assert.Equal((int)TScore.wall_destroy, s_Player.levelScore);
		Assert.Contains("task 2 (Cats 3): 1/3", h.Show());
		Assert.Null(h.LastError);
	}

	[Fact]
	public void BoundWallsSpawnUpToTheLevelsCap()
	{
		// level 25 (location 6): <Walls_2 Probability="30" MaxAtOneTime="1" MaxAtLevel="3"/>, here at every turn
		HostSession h = Enter(25);
		s_Level l = h.Level;
		int walls = l.GetWallsCount(3);
		l.walls_2_MaxAtOneTime = 1;
		l.walls_2_Probability = 100;
		for (int i = 0; i < 4; i++) l.GenerateNewObjects();
		Assert.Equal(3, l.GetWallsCount(2));
		Assert.Equal(walls + 3, l.GetWallsCount(3));
	}

	[Fact]
	public void BombDestroysWallsAndFreesBoundWalls()
	{
		HostSession h = Enter(7);
		s_Level l = h.Level;
		Assert.Equal("wWWWw", "" + C(h, 4, 1) + C(h, 5, 1) + C(h, 6, 1) + C(h, 6, 2) + C(h, 6, 3));
		// the bomb joins the colour-2 pair at (4,2),(4,3) and burns the eight cells round (5,2)
		h.Command("cell 11 1");
		h.Command("cell 5 2");
		h.Command("wait 2");
		Assert.Equal("W...W", "" + C(h, 4, 1) + C(h, 5, 1) + C(h, 6, 1) + C(h, 6, 2) + C(h, 6, 3));
		Assert.Equal(3, s_Player.award_WallsDestroyed);
		Assert.Equal(2, l.GetWallsCount(3));
		Assert.Contains("task 2 (Walls 0): 2", h.Show());
		Assert.Null(h.LastError);
	}

	[Fact]
	public void RocketsSendCrowOffAndFreeBoundPieces()
	{
		HostSession h = Enter(32);
		s_Level l = h.Level;
		Assert.Equal("rRb", "" + C(h, 3, 2) + C(h, 10, 4) + C(h, 10, 6));
		int crows = l.GetCrowsCount();
		// and a kind-2 cat at (12,5) with one colour-3 bird beside it and one bound in the rockets' row
		Put(l, 12, 5, 14);
		Put(l, 13, 5, 3);
		Put(l, 12, 4, 9);
		// the crow is moved below the rockets, then a colour-1 bird makes a group with (8,4) and them
		h.Command("cell 3 2");
		h.Command("cell 10 5");
		h.Command("wait 2");
		Assert.Equal('r', C(h, 10, 5));
		h.Command("cell 8 2");
		h.Command("cell 9 4");
		h.Command("wait 2");
		Assert.Equal('.', C(h, 10, 5));
		Assert.Equal(1, s_Player.award_CrownsKilled);
		// the rocket also frees the bound crow under it
		Assert.Equal('r', C(h, 10, 6));
		Assert.Equal(crows - 1, l.GetCrowsCount());
		Assert.Contains("task 2 (Crows 0): " + (crows - 1), h.Show());
		// the freed bird makes the second: the cat is matched with no further move
		Assert.Equal("...", "" + C(h, 12, 4) + C(h, 12, 5) + C(h, 13, 5));
		Assert.Equal(1, s_Player.catsWereKilled);
		Assert.Null(h.LastError);
	}

	[Fact]
	public void BoundBirdsInAGroupAreFreed()
	{
		HostSession h = Enter(4);
		s_Level l = h.Level;
		Assert.Equal("bb", "" + C(h, 12, 3) + C(h, 12, 4));
		int bound = l.GetBoundedBirdsCount();
		// a bound bird cannot be picked up
		h.Command("cell 12 3");
		Assert.Equal(-1, l.Checked_x);
		h.Command("cell 10 5");
		h.Command("cell 11 4");
		h.Command("wait 2");
		Assert.Equal("11.", "" + C(h, 12, 3) + C(h, 12, 4) + C(h, 11, 4));
		Assert.False(O(l, 12, 3).bounded);
		Assert.Equal(2, s_Player.award_BirdsUnbounded);
		Assert.Equal((int)TScore.bird_match + 2 * (int)TScore.bird_unbound, s_Player.levelScore);
		Assert.Equal(bound - 2, l.GetBoundedBirdsCount());
		Assert.Null(h.LastError);
	}

	[Fact]
	public void GateClosesOnItsTurnAndBlocksThePath()
	{
		HostSession h = Enter(37);
		s_Level l = h.Level;
		Assert.Contains("gates (cell:countdown shown): 2,2:2 2,4:3 2,6:4 2,8:5", h.Show());
		// the key at (3,2) may not stop on the open gate (2,2); a bird may, on this level
		h.Command("cell 3 2");
		h.Command("cell 2 2");
		Assert.Equal("gk", "" + C(h, 2, 2) + C(h, 3, 2));
		h.Command("cell 4 2");
		h.Command("cell 2 2");
		h.Command("wait 2");
		Assert.Equal('5', C(h, 2, 2));
		Assert.Contains("gates (cell:countdown shown): 2,2:1 2,4:2", h.Show());
		int score = s_Player.levelScore;
		Turn(h, 10, 5, 11, 5);
		// its second turn: it closes on the bird, which flies off
		Assert.Equal('G', C(h, 2, 2));
		Assert.Equal(score + (int)TScore.bird_match, s_Player.levelScore);
		Assert.Contains("gates (cell:countdown shown): 2,2:2 2,4:1", h.Show());
		// the straight way from (2,3) to (2,1) is through it; the bird goes round by the key at (3,2)
		h.Command("cell 2 3");
		Assert.Equal(new[] { "2,3", "3,3", "3,2", "3,1", "2,1" }, Walk(h, 2, 1));
		Assert.Null(h.LastError);
	}
}
