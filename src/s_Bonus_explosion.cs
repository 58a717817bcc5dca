/*
 * Fires a bonus at grid cell (pX,pY). It first raises usage counters, checks awards and refreshes
 * the task panel. The kind then chooses the effect: burn the eight neighbours, launch four
 * rockets, spawn one lightning, or drop paint on birds of other colours. A groupColor of 0 means a
 * random bird colour. Colours start at 1, so kind-1 indexes the prefab arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class s_Bonus_explosion : MonoBehaviour 
{
	public int pX;
	public int pY;
	[HideInInspector]
	public int groupColor = 0;
	private s_Level sLevel;
	public int kind;
	
	public void Activate()
	{
		s_Player.bonusesUsed++;
		s_Player.award_BonusesActivated++;
		s_Awards.CheckForNewAwards(null);

		s_GameInterface sGameInterface = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
		sGameInterface.UpdatePanelTask2(false);

		sLevel = GameObject.Find("Level").GetComponent<s_Level>();

		if(kind == (int)TExplosion.Bird_bomb)
		{
			Animator anim = GameObject.Find("Location").GetComponent<Animator>();
			anim.Play("loc_1_shake_2");
			
			// Neighbour indices are not range-checked, so (pX,pY) needs all eight F.dir8
			// neighbours inside Objects.
			for(int i = 0;i < 8;i++)
			{
				if(sLevel.Objects[pX + F.dir8[i].X, pY + F.dir8[i].Y].activeSelf)
				{
					//Send around objects an Message!
					//Rockets, Bomb or birds!
					//If kind = 0 - random color, othewise - specified
					sLevel.Objects[pX + F.dir8[i].X, pY + F.dir8[i].Y].GetComponent<s_Object>().Kill("burned",groupColor);
				}
			}
		}
		else if(kind == (int)TExplosion.Rockets)
		{

			Animator anim = GameObject.Find("Location").GetComponent<Animator>();
			anim.Play("loc_1_shake_1");

			// Directions 1 to 4 are passed to StartFlying as d+1.
			for(int d = 0;d < 4;d++)
			{
				s_Prefabs sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
				// This local shadows the kind field. When groupColor is 0, a new colour is drawn
				// for each rocket, so the four rockets may differ; a draw of 3 uses
				// pBonus2_Rockets[2].
				int kind = groupColor;
				if(groupColor == 0)
				{
					kind = sLevel.GetRandomBirdKind();
				}
				GameObject newObj = (GameObject)Instantiate(sPrefabs.pBonus2_Rockets[kind-1], sLevel.Map[pX,pY].transform.position, Quaternion.identity);
				GameObject levC = GameObject.Find("LevelContainer");
				newObj.transform.parent = levC.transform;
				newObj.GetComponent<s_Bonus2_rocket>().StartFlying(F.Point(pX,pY), d+1);
			}
		}
		else if(kind == (int)TExplosion.Lightning)
		{
			Animator anim = GameObject.Find("Location").GetComponent<Animator>();
			anim.Play("loc_1_shake_2");

			s_Prefabs sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
			GameObject newObj = (GameObject)Instantiate(sPrefabs.pBonus3_Lightning, sLevel.Map[pX,pY].transform.position, Quaternion.identity);
			GameObject levC = GameObject.Find("LevelContainer");
			newObj.transform.parent = levC.transform;
			// Lightning uses a single colour, drawn once.
			int kind = groupColor;	//kind was activated in s_BonusObject.Kill
			if(groupColor == 0)
			{
				kind = sLevel.GetRandomBirdKind();
			}
			newObj.GetComponent<s_Bonus3_lightning>().StartLightning(F.Point(pX,pY), kind, 0, 0, new List<TPoint>());
		}
		else if(kind == (int)TExplosion.Paintbuckets)
		{
			int kind = groupColor;
			if(groupColor == 0)
			{
				kind = sLevel.GetRandomBirdKind();
			}
			List<TPoint> targets = new List<TPoint>();
			// Only birds of other colours are targets. They are shuffled and capped at
			// bonus_4_paintdrops_count, so 12 targets with a cap of 5 give 5 drops at random
			// birds, and an empty list gives none.
			targets = sLevel.GetAllBirdsExcludedOneColor(kind);

			F.Shuffle(ref targets);
			int count = targets.Count;
			
			//max = BirdCount
			if(count > s_Consts.bonus_4_paintdrops_count)
				count = s_Consts.bonus_4_paintdrops_count;
			for(int d = 0;d < count;d++)
			{
				s_Prefabs sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
				GameObject newObj = (GameObject)Instantiate(sPrefabs.pBonus4_Drops[kind-1], sLevel.Map[pX,pY].transform.position, Quaternion.identity);
				GameObject levC = GameObject.Find("LevelContainer");
				newObj.transform.parent = levC.transform;
				newObj.GetComponent<s_Bonus4_drop>().StartDrop(F.Point(pX,pY),targets[d],kind);
			}
		}
	}
	
	/// <summary>
	/// Kill removes this bonus object.
	/// </summary>
	public void Kill()
	{
		Destroy(gameObject);
	}
}
