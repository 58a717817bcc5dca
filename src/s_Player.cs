/*
 * Keeps the player's settings, long-term progress and current-level statistics in static fields
 * shared across scenes, and persists them through SPlayerPrefs. Load runs once when the game
 * starts, through OnRuntimeMethodLoad. Save writes scalars directly and flattens each array into a
 * string of one character per element, which Load reads back character by character. New wipes
 * long-term progress, then clears the level counters through ClearPlayerLevel, then calls Save.
 * Score and the level queries read and update these same fields during play.
 */
using UnityEngine;
using Assets.Scripts.Encryption;
using System;

[Serializable]
internal class SaveData
{
	public	int score;
}

public class s_Player : MonoBehaviour
{
	public	static bool		tutorial						= true;			// is tutorial mode
	public	static float	music							= 0.7f;			// music volume value (0.0 - 1.0)
	public	static float	sfx								= 0.8f;			// sfx volume value (0.0 - 1.0)
	
	public	static float	scoreSpeed;										// level scoring speed
	
	public	static TScene	scene							= TScene.game;	// current game screen

	public	static int		level							= 1;			// current active level
	/// <summary>
	/// Load reads this back one character per entry, so a saved string whose length is not 56
	/// resets every entry to 0.
	/// </summary>
	public	static int[]	levels							= new int[56];	// each level's state (0-close, 1-opened, 2-3 - opened and have some awards) + extra levels (+10) 

	public	static bool		gameWasFinished					= false;		// victory screen was shown to the player
	public	static int		levelScore						= 0;			// level's score
	public	static int		score							= 0;			// common score (used in level menu)
	public	static float	realScore						= 0;			// current real score value (changes frame to frame to destribute real values to TScore values) 
		
	public	static int		task2state						= 0;			// level's task #2  0-in process, 1-complete, 2-failed

	public	static int		moves							= 0;			// level's progress indicatior
	public	static int		aiMoves							= 0;			// level's progress indicatior
	public	static int[]	birdsMatched					= new int[6];	// matched birds
	public	static int		catsWereKilled					= 0;			// killed cats
	public	static int		bonusesUsed						= 0;			// bonuses used
	public	static int[]	birdsCombos						= new int[6];	// combinations of birds
	public	static int		maxCombo						= 0;			// max combinations
	
	/// <summary>
	/// Ten entries, saved as one character each under the award key.
	/// </summary>
	public	static int[]	awards							= new int[10];

	public	static int		award_CatsWereKilled			= 0;			// Hare, hare, hare ... 
	public	static int		award_BirdsWereBurned			= 0;			// a Firefighter
	public	static int		award_MaxCombo					= 0;			// a Conductor
	public	static int		award_BonusesActivated			= 0;			// a Djinn
	public	static int		award_BirdsPainted				= 0;			// a Paintman
	public	static int		award_WallsDestroyed			= 0;			// Wu-Tan-Clan
	public	static int		award_BirdsUnbounded			= 0;			// a Liberator
	public	static int		award_CrownsKilled				= 0;			// a Sergeant
	
	public	static int		location						= 0;			// level's location (see TLocation)
	public	static int		nestlings_left					= 0;			// remain nestlings
	public	static int		nestlings_max					= 0;			// max nestlings in the level
	public	static int		boss_health						= 0;			// boss's health (that's for CrownBoss)
	
	/// <summary>
	/// Both arrays hold ten entries, the same count as freelevelpacks.
	/// </summary>
	public	static int[]	freelevelpacksEarns				= {5,5,5,5,5,5,5,5,5,5};
	public	static int[]	freelevelpacksVals				= {6,11,16,21,26,31,36,41,46,51};
	/// <summary>
	/// Saved as the first character of the sc string, ahead of the pack flags.
	/// </summary>
	public	static bool		fv								= false;
	public	static bool[]	freelevelpacks					= new bool[10];	// freelevelpacks states

	/// <summary>
	/// Five entries, the same count as the rateAppWereMade flags, which are saved as a
	/// five-character 0/1 string.
	/// </summary>
	public	static int[]	rateAppAfterLevel				= {6,16,26,36,46};
	public	static bool[]	rateAppWereMade					= new bool[5];
	public	static bool		rateAppWasMade					= false;

	/// <summary>
	/// Adds the enum's numeric value to levelScore and returns that value; each call looks up an
	/// object named GameInterface and needs an s_GameInterface on it to refresh task 2.
	/// </summary>
	public	static int Score(TScore iScore)
	{
		levelScore += (int)iScore;
		// scoreSpeed is 1.5 times the gap still to display, e.g. levelScore 100 and realScore 40
		// give 90.
		scoreSpeed	= (levelScore - realScore) * 1.5f;
		GameObject.Find("GameInterface").GetComponent<s_GameInterface>().UpdatePanelTask2(false);
		return (int)iScore;
	}
	
	/// <summary>
	/// Resets per-level counters and statistics only; the common score, awards and level states are
	/// kept.
	/// </summary>
	public static void ClearPlayerLevel()
	{
		task2state		= 0;
		levelScore		= 0;
		realScore		= 0;
		moves			= 0;
		aiMoves			= 0;
		maxCombo		= 0;
		for (int i = 0; i < birdsMatched.Length; i++)
			birdsMatched[i] = 0;
		catsWereKilled	= 0;
		bonusesUsed		= 0;
		for (int i = 0; i < birdsCombos.Length; i++)
			birdsCombos[i] = 0;
	}
	
	/// <summary>
	/// Tutorial flag, volume settings and fv are left as they are; the reset state is written to
	/// storage at once.
	/// </summary>
	public static void New()
	{
		score			= 0;
		gameWasFinished	= false;
		
		int cnt = awards.Length;
		for (int i = 0; i < cnt; i++)
			awards[i] = 0;
		award_CatsWereKilled	= 0;
		award_BirdsWereBurned	= 0;
		award_MaxCombo			= 0;
		award_BonusesActivated	= 0;
		award_BirdsPainted		= 0;
		award_WallsDestroyed	= 0;
		award_BirdsUnbounded	= 0;
		award_CrownsKilled		= 0;
		
		cnt = levels.Length;
		for (int i = 0; i < cnt; i++)
			levels[i] = 0;
		
		cnt	= freelevelpacks.Length;
		for (int i = 0; i < cnt; i++)
			freelevelpacks[i] = false;
		
		rateAppWasMade	= false;
		cnt = rateAppWereMade.Length;
		for (int i = 0; i < cnt; i++)
			rateAppWereMade[i]		= false;
		
		ClearPlayerLevel();
		Save();
	}
	
	public static void Save()
	{
		string	value;
		SPlayerPrefs.SetInt("tutorial"		, Convert.ToInt32(tutorial));
		SPlayerPrefs.SetFloat("music"		, music);
		SPlayerPrefs.SetFloat("sfx"			, sfx);
		SPlayerPrefs.SetInt("score"			, score);
		SPlayerPrefs.SetInt("gamewasfinished", Convert.ToInt32(gameWasFinished));
		
		int		cnt = awards.Length;
		// Each value is appended as its decimal text, e.g. {1,0,2,...} becomes "102..."; Load
		// expects exactly one character per entry.
		value = string.Empty;
		for (int i = 0; i < cnt; i++)
			value = value + awards[i];
		SPlayerPrefs.SetString("award"		, value);
		SPlayerPrefs.SetInt("award_CatsWereKilled"			, award_CatsWereKilled);
		SPlayerPrefs.SetInt("award_BirdsWereBurned"			, award_BirdsWereBurned);
		SPlayerPrefs.SetInt("award_MaxCombo"				, award_MaxCombo);
		SPlayerPrefs.SetInt("award_BonusesActivated"		, award_BonusesActivated);
		SPlayerPrefs.SetInt("award_BirdsPainted"			, award_BirdsPainted);
		SPlayerPrefs.SetInt("award_WallsDestroyed"			, award_WallsDestroyed);
		SPlayerPrefs.SetInt("award_BirdsUnbounded"			, award_BirdsUnbounded);
		SPlayerPrefs.SetInt("award_CrownsKilled"			, award_CrownsKilled);
		
		cnt = levels.Length;
		value = string.Empty;
		for (int i = 0; i < cnt; i++)
			value = value + levels[i];
		SPlayerPrefs.SetString("lev"		, value);

		cnt = freelevelpacks.Length;
		value = string.Empty;
		// The sc string starts with fv as 0 or 1, then one 0/1 digit per free level pack, eleven
		// characters in all.
		value = Convert.ToInt32(fv).ToString();
		for (int i = 0; i < cnt; i++)
			value = value + Convert.ToInt32(freelevelpacks[i]);
		SPlayerPrefs.SetString("sc"			, value);
		
		SPlayerPrefs.SetInt("rate"			, Convert.ToInt32(rateAppWasMade));
		value = string.Empty;
		cnt = rateAppWereMade.Length;
		for (int i = 0; i < cnt; i++)
			value = value + Convert.ToInt32(rateAppWereMade[i]);
		SPlayerPrefs.SetString("rateweremade"			, value);

		SPlayerPrefs.Save();		
	}
	
	/// <summary>
	/// Unity calls this once at startup, so saved values replace the field initializers.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void OnRuntimeMethodLoad()
	{
		Load();
	}
	
	public static void Load()
	{
		int		cnt;
		string	value;
		int		res;
		
		// The second argument of each Get call is used when the key is absent; tutorial then
		// defaults to on.
		tutorial		= Convert.ToBoolean(SPlayerPrefs.GetInt("tutorial", 1));
		music			= SPlayerPrefs.GetFloat("music", 0.7f);
		sfx				= SPlayerPrefs.GetFloat("sfx", 0.9f);
		score			= SPlayerPrefs.GetInt("score", 0);
		gameWasFinished = Convert.ToBoolean(SPlayerPrefs.GetInt("gamewasfinished", 0));
		
		cnt		= awards.Length;
		value	= string.Empty;
		value	= SPlayerPrefs.GetString("award", string.Empty);
		// A string of any other length, including an empty one, resets every award to 0 instead of
		// being parsed in part.
		if (value.Length == cnt)
		{
			for (int i = 0; i < cnt; i++)
				int.TryParse(value[i].ToString(), out awards[i]);
		}
		else
			for (int i = 0; i < cnt; i++)
				awards[i] = 0;

		award_CatsWereKilled			= SPlayerPrefs.GetInt("award_CatsWereKilled", 0);
		award_BirdsWereBurned			= SPlayerPrefs.GetInt("award_BirdsWereBurned", 0);
		award_MaxCombo					= SPlayerPrefs.GetInt("award_MaxCombo", 0);
		award_BonusesActivated			= SPlayerPrefs.GetInt("award_BonusesActivated", 0);
		award_BirdsPainted				= SPlayerPrefs.GetInt("award_BirdsPainted", 0);
		award_WallsDestroyed			= SPlayerPrefs.GetInt("award_WallsDestroyed", 0);
		award_BirdsUnbounded			= SPlayerPrefs.GetInt("award_BirdsUnbounded", 0);
		award_CrownsKilled				= SPlayerPrefs.GetInt("award_CrownsKilled", 0);

		cnt		= levels.Length;
		value	= string.Empty;
		value	= SPlayerPrefs.GetString("lev", string.Empty);
		// Same rule as awards: only a string of exactly one character per level is parsed.
		if (value.Length == cnt)
		{
			for (int i = 0; i < cnt; i++)
				int.TryParse(value[i].ToString(), out levels[i]);
		}
		else
			for (int i = 0; i < cnt; i++)
				levels[i] = 0;
		
		cnt		= freelevelpacks.Length;
		value	= string.Empty;
		value	= SPlayerPrefs.GetString("sc", string.Empty);
		// Only emptiness is checked here; character 0 restores fv and character i+1 restores pack
		// i.
		if (value.Length > 0)
		{
			int	res0;
			int.TryParse(value[0].ToString(), out res0);
			fv = Convert.ToBoolean(res0);
			for (int i = 0; i < cnt; i++)
			{
				// An unparsable character gives false; any nonzero digit converts to true.
				bool	res1 = int.TryParse(value[i+1].ToString(), out res);
				if (res1)
					freelevelpacks[i] = Convert.ToBoolean(res);
				else
					freelevelpacks[i] = false;
			}
		}
		else
		{
			for (int i = 0; i < cnt; i++)
				freelevelpacks[i] = false;
		}
		
		rateAppWasMade			= Convert.ToBoolean(SPlayerPrefs.GetInt("rate", 0));
		cnt						= rateAppWereMade.Length;
		value					= string.Empty;
		value					= SPlayerPrefs.GetString("rateweremade", string.Empty);
		// Character i restores flag i; any nonzero digit reads as true and an unparsable one as
		// false.
		if (value.Length > 0)
		{
			for (int i = 0; i < cnt; i++)
			{
				bool	res1 = int.TryParse(value[i].ToString(), out res);
				if (res1)
					rateAppWereMade[i] = Convert.ToBoolean(res);
				else
					rateAppWereMade[i] = false;
			}
		}
		else
			for (int i = 0; i < cnt; i++)
				rateAppWereMade[i] = false;
	}
	
	/// <summary>
	/// Counts levels whose state is at least iAward, e.g. states {3,1,2,0} with iAward 2 give 2.
	/// </summary>
	public static int		GetLevelsAwards(int	iAward)
	{
		int cnt = 0;
		int cnt_all = levels.Length;
		for (int i = 0; i < cnt_all; i++)
		{
			if (levels[i] >= iAward)
				cnt++;
		}
		return cnt;
	}
	
	/// <summary>
	/// Returns the index of the first level with state 0, e.g. {2,1,0,...} gives 2; when no level
	/// is 0 it returns the last index, 55.
	/// </summary>
	public static int		GetOpenedLevels()
	{
		int cnt = levels.Length;
		for (int i = 0; i < cnt; i ++)
		{
			if (levels[i] == 0)
				return i;
		}
		return cnt - 1;
	}
	
}
