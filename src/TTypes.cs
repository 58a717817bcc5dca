using UnityEngine;
using System.Collections.Generic;

#region Points and algorithm results

/// <summary>
/// A board cell. A class, since list entries are marked in place (positions[i].X = -1); == and
/// != compare the cell, + gives a new point.
/// </summary>
[System.Serializable]
public class TPoint
{
	public int X;
	public int Y;

	public static TPoint operator +(TPoint a, TPoint b)
	{
		return new TPoint{X = a.X + b.X, Y = a.Y + b.Y};
	}

	public static bool operator ==(TPoint a, TPoint b)
	{
		if(object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
			return object.ReferenceEquals(a, b);
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(TPoint a, TPoint b)
	{
		return !(a == b);
	}

	public override bool Equals(object o)
	{
		return o is TPoint && this == (TPoint)o;
	}

	public override int GetHashCode()
	{
		return X * 1000 + Y;
	}
}

// Z holds the bonus grid code
public struct TPoint3
{
	public int X;
	public int Y;
	public int Z;
}

public struct TPointF
{
	public float X;
	public float Y;
}

// Half-open band [A,B) of a weighted pick
public struct TLine
{
	public int A;
	public int B;
}

// Path from start to finish, both included
public struct TAlgResult
{
	public bool PathWasFound;
	public List<TPoint> Path;
}

public struct TObjectForDestroy
{
	public int pX;
	public int pY;
	public int Kind;
}

// groupColor 1..6, 0 for a group of bonuses only
public struct TObjectsMatchedGroups
{
	public bool WasChecked;
	public int groupColor;
	public List<TObjectForDestroy> Group;
}

public struct TMatchResult
{
	public bool MatchWasDone;
	public List<TObjectsMatchedGroups> ObjectsGroups;
}

#endregion

#region Level data

/// <summary>
/// A cat rule of the level. A struct: LevelCats entries are copied, changed and written back, and
/// a requeued cat is a copy. pos stays -1,-1 (a random free cell) when the level gives no Pos.
/// </summary>
[System.Serializable]
public struct TLevelCat
{
	public int kind;
	public int count;
	public bool droped;
	public bool shadow;
	public bool infinite;
	public int random;
	public TPoint pos;
	public string cond_name;
	public int cond_value;
	public int cond_additional_value;
	public string event_name;
	public int event_value;

	public TLevelCat()
	{
		pos = F.Point(-1, -1);
	}
}

// index is 1-based into music_game, duration in seconds
[System.Serializable]
public struct TLevelMusic
{
	public int index;
	public int duration;
}

public enum TMission
{
	mission_nestlings,
	mission_boss_1
}

// Values are the level files' Task Index and result_task_N of the texts
public enum TTask
{
	Moves = 1,
	NoNewObjects = 2,
	MatchBirds = 3,
	Walls = 4,
	BoundedBirds = 5,
	Cats = 6,
	NoBonuses = 7,
	Score = 8,
	ClearField = 9,
	Time = 10,
	Combo = 11,
	Crows = 12
}

// Points given for each event
public enum TScore
{
	bird_match = 20,
	bird_paint_drop = 20,
	bird_unbound = 30,
	bird_bomb = 50,
	bird_fireworks = 50,
	bird_chainlightning = 50,
	bird_paint = 50,
	wall_destroy = 30,
	wall_unbound = 30,
	cat_1 = 100,
	cat_4 = 150,
	cat_5 = 200,
	boss_attack = 500,
	bird_unchained_nestling = 100,
	bird_savenestling = 250
}

// Values of s_Object.objType: 2 key, 3 chest, 4 bonus (kind 5 hamburger), 9 boss; 1 bird, 6 crown
public enum TObjectType
{
	Arrow = 1,
	Bird = 2,
	Statue = 3,
	Cat_panda = 4,
	Cat_penguin = 6,
	UnBird = 9
}

// Bonus kinds 1..4
public enum TExplosion
{
	Bird_bomb = 1,
	Rockets = 2,
	Lightning = 3,
	Paintbuckets = 4
}

#endregion

#region Screens, buttons, messages, tutorial

public enum TScene
{
	game,
	map,
	level
}

public enum TButtonKind
{
	None,
	// the map's Play: the map tutorial waits for a ButtonTap of value 1 owned by "Map"
	Play,
	// HUD, in-game menu, result message
	Menu,
	Task,
	Continue,
	Replay,
	Options,
	Help,
	Exit,
	// main menu
	Start,
	MoreGames,
	// messages
	Yes,
	No,
	Ok,
	Cancel,
	Buy,
	Earn,
	Offers,
	Rate,
	NoThanks,
	RemindLater,
	// the map's awards screen
	Awards
}

// Decides a message's buttons
public enum TMessageKind
{
	AreYouSure,
	Info,
	NagScreen,
	UnlockScreen,
	Offerwall,
	RateApp
}

// One per msg_* text
public enum TMessageName
{
	ExitGame,
	OptionsReset,
	IgmRestart,
	IgmMap,
	Ays,
	Unlock,
	NagScreen,
	Offerwall,
	RateApp
}

// In the order of the Tutorial pages in the texts
public enum TTutorial
{
	Map,
	Match,
	MatchCat2,
	Chains,
	Chests2and3,
	WallsAndBomba,
	MatchCat3,
	Boss,
	Crows,
	Gates
}

public enum TTutorialAction
{
	LevelTap,
	ButtonTap,
	MapNestTap,
	MapCloseLevelPanel,
	MovePathEnd
}

public enum TBlinkColor
{
	Green,
	Red
}

// Medal sprites of one award, indexed 1..3
[System.Serializable]
public class TAwardIconSprite
{
	public Sprite[] medals;
}

#endregion
