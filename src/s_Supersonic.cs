using UnityEngine;
using System.Collections.Generic;

public class s_Supersonic : MonoBehaviour 
{
	private static int taskIndex = -1;

	//Checks for Supersonic (interstitial ads) at levels
	//	return true, if level NOT from locked pack!
	public static bool CheckForSupersonic(int lev)
	{
		bool forbidden = true;
		if(!s_Player.fv)
		{
			int t = s_Player.freelevelpacksVals.Length;
			for(int i=0;i<t;i++)
			{
				//level > lock_count_after_level
				if(lev > s_Player.freelevelpacksVals[i])
				{
					taskIndex = i;
					//if level unlocked = level is accessable
					forbidden = s_Player.freelevelpacks[i];
				}
			}
		}
		return forbidden;
	}

	/// <summary>
	/// Returns the earn value of the first pack still locked as text, or "0" when all are unlocked.
	/// </summary>
	public static string GetEarnedLevels()
	{
		string res = "0";
		int t = s_Player.freelevelpacksEarns.Length;
		for(int i=0;i<t;i++)
		{
			if(!s_Player.freelevelpacks[i])
			{
				res = s_Player.freelevelpacksEarns[i].ToString();
				break;
			}
		}
		return res;
	}

	/// <summary>
	/// Unlocks the pack last checked by CheckForSupersonic; with no check yet (-1) it only saves.
	/// </summary>
	public static void EarnOfferwallTask()
	{
		if(taskIndex >= 0)
			s_Player.freelevelpacks[taskIndex] = true;
		s_Player.Save();
	}

	public static void OfferwallOpenedEvent()
	{
	}

	public static void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
	{
		EarnOfferwallTask();
	}
}
