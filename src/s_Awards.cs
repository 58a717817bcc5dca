/*
 * Tracks ten awards, each with three ascending thresholds in values, and drives the paged awards
 * window. CheckForNewAwards finds the first award whose next medal is reached and shows one popup
 * through NewAward, which records the medal in s_Player.awards. When that popup finishes,
 * s_AwardNew calls CheckForNewAwards again, so pending medals appear one after another.
 * s_Common.isNewAwardNow blocks a second popup while one is shown.
 */
using UnityEngine;
using TMPro;

public class s_Awards : MonoBehaviour 
{
	public GameObject[] slots;
	public TextMeshPro pageText;
	public GameObject titleObj;
	public s_Button rightButton;
	public s_Button leftButton;
	public Animation anim;
	
	public static int[,] values=new int[,]{{20,40,56},{20000,125000,215000},{22,90,200},{25,130,400},{7,12,20},{20,150,400},{25,70,150},{50,180,250},{100,600,1000},{12,25,85}};
	private int page=1;
	private int maxPage=4;
	
	#region Check for awards
	private static int CheckForAward(int iAward)
	{
		int bestMedal=-1;
		for(int i=0;i<3;i++) 
		{
			// Returns the lowest reached threshold not yet recorded in s_Player.awards (medals
			// already earned, 0 to 3), or -1. With 1 earned and a value of 45 on award 1, index 0
			// is skipped and 1 is returned.
			if(GetAwardValue(iAward)>=values[iAward-1,i] && s_Player.awards[iAward-1]<=i)
			{
				bestMedal=i;
				break;
			}
		}
		
		return bestMedal;
	}
	
	// проверяем на новую награду
	// если награда есть, то показываем будку поздравления
	public static void CheckForNewAwards(GameObject prefab = null)
	{
		if(s_Common.isNewAwardNow==0)
		{
			int newMedal=-1;
			for(int i=1;i<=10;i++)
			{
				newMedal=CheckForAward(i);
				// если есть медаль
				if(newMedal!=-1)
				{
					// ищем prefab
					if(prefab==null)
					{
						prefab=GameObject.Find("Common").GetComponent<s_Common>().pNewAward;
					}
					
					// если префаб есть то создаем новую награду
					if(prefab!=null)
					{
						// Only one medal is granted per call. If no prefab is found, the loop
						// moves on to the next award instead of returning.
						NewAward(prefab,i,newMedal+1);
						return;
					}
				}
			}
		}
	}
	
	public static void NewAward(GameObject prefab,int iAward,int iMedal)
	{
		s_Common.isNewAwardNow=1;
		GameObject award=Instantiate(prefab,new Vector3(0,0,0),Quaternion.identity) as GameObject;
		award.name="NewAward";
		s_AwardNew _sn=award.GetComponent<s_AwardNew>();
		// iMedal is 1-based, so the caption shows the threshold just reached, while the icon takes
		// medals[iMedal] and medals[0] is not used here.
		_sn.icon.sprite=_sn.pIcons[iAward-1].medals[iMedal];
		string lastAwardValue=values[iAward-1,iMedal-1].ToString();
		_sn.text.text=s_Text.Awards_Texts[iAward-1].text+System.Environment.NewLine+lastAwardValue;
		
		s_Player.awards[iAward-1]=iMedal;
		s_Camera _sc=Camera.main.GetComponent<s_Camera>();
		if(_sc!=null)
		{
			_sc.newAwardGui=award.transform;
			_sc.UpdateNewAwardGui();
		}
		
	}
	#endregion
	
	#region Get current progress (GetProgress,GetAwardValue,GetAwardProgress,GetBestAwardMedal)
	public static int GetAwardValue(int iAward)
	{
		int value=0;
		switch(iAward)
		{
			case 1:
				value=s_Player.GetLevelsAwards(2);
				break;
			case 2:
				value=s_Player.score;
				break;
			case 3:
				value=s_Player.award_BirdsWereBurned;
				break;
			case 4:
				value=s_Player.award_CatsWereKilled;
				break;
			case 5:
				value=s_Player.award_MaxCombo;
				break;
			case 6:
				value=s_Player.award_BonusesActivated;
				break;
			case 7:
				value=s_Player.award_BirdsPainted;
				break;
			case 8:
				value=s_Player.award_WallsDestroyed;
				break;
			case 9:
				value=s_Player.award_BirdsUnbounded;
				break;
			case 10:
				value=s_Player.award_CrownsKilled;
				break;
			// Indexes outside 1..10 report 0.
			default:
				break;
		}
		
		return value;
	}
	#endregion
	
	#region BaseGUI
	void Start () 
	{
		// title
		s_Text.AssignText(titleObj,s_Text.Awards_Title);
	}
	
	public void DoOpen()
	{
		page=1;
		slots[0].SetActive(true);
		for(int i=1;i<maxPage;i++)
		{
			slots[i].SetActive(false);
		}
		UpdatePageText();
		UpdateButtonsStates();
		// isAwardsNow is set to 1 by DoOpen, 2 by OpenEvent and FinishPageEvent, 3 by DoClose, 4
		// by page turns and 0 by HideEvent.
		s_Common.isAwardsNow=1;
		anim.Play("awards_open");
	}
	
	public void DoClose()
	{
		s_Common.isAwardsNow=3;
		anim.Play("awards_hide");
	}
	
	public void OpenEvent()
	{
		s_Common.isAwardsNow=2;
	}

	public void HideEvent()
	{
		s_Common.isAwardsNow=0;
	}
	#endregion
	
	#region Pages
	public void DoRightPage()
	{
		if(page<maxPage)
		{
			s_Common.isAwardsNow=4;
			anim.Play("awards_right");
		}
	}
	
	public void DoLeftPage()
	{
		if(page>1)
		{
			s_Common.isAwardsNow=4;
			anim.Play("awards_left");
		}
	}
	
	public void RightPageEvent()
	{
		// The page changes here, not in DoRightPage, and this method does not check bounds itself.
		// Each slot is one page, and only one is active at a time.
		page++;
		slots[page-1].SetActive(true);
		slots[page-2].SetActive(false);
		UpdatePageText();
		UpdateButtonsStates();
	}
	
	public void LeftPageEvent()
	{
		page--;
		slots[page-1].SetActive(true);
		slots[page].SetActive(false);
		UpdatePageText();
		UpdateButtonsStates();
	}
	
	public void FinishPageEvent()
	{
		s_Common.isAwardsNow=2;
	}
	
	private void UpdatePageText()
	{
		pageText.text=page+"/"+maxPage;
	}
	
	private void UpdateButtonsStates()
	{
		if(page>=maxPage)
		{
			rightButton.SetEnabled(false);
		}
		else
		{
			rightButton.SetEnabled(true);
		}
		
		if(page<=1)
		{
			leftButton.SetEnabled(false);
		}
		else
		{
			leftButton.SetEnabled(true);
		}
	}
	#endregion
}
