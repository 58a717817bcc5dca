/*
 * Shows one award's progress bar, its three threshold markers, the medal reached and a "value/next
 * target" label, all recomputed in OnEnable; awardIndex is 1-based.
 */
using UnityEngine;
using TMPro;

public class s_AwardSlot : MonoBehaviour 
{
	public int awardIndex;
	private int awardValue;
	private int bestMedal;
	
	public Transform filledTr;
	public Material filledMat;
	public Transform[] awardsTr;
	public TextMeshPro valueText;
	public GameObject descriptionObj;
	public SpriteRenderer medalSprite;
	public Sprite[] pMedalSprites;
	
	private float progress;
	
	public float Progress
	{
		get 
		{
			return progress;
		}
		set 
		{
			// The setter stores 1-value, so the getter returns one minus what was assigned. Once
			// the award has any value, the offset stops at -0.97, so a small value still shows a
			// sliver of fill.
			progress=1-value; 
			
			float tx_pos=-progress;
			
			if(awardValue>0 && tx_pos<-0.97f)
				tx_pos=-0.97f;
			
			filledMat.mainTextureOffset=new Vector2(tx_pos,0); 
			filledTr.localPosition=new Vector3(tx_pos*2.55f,0,0);
		}
	}
	
	private void GenerateAwardsPos()
	{
		for(int i=0;i<3;i++)
		{
			// Places marker i at its threshold's share of the last threshold across the 2.55-wide
			// bar; award 1's 20 of 56 lands at about -0.36.
			float progress=((float)s_Awards.values[awardIndex-1,i])/((float)s_Awards.values[awardIndex-1,2]);
			Vector3 pos=awardsTr[i].localPosition;
			awardsTr[i].localPosition=new Vector3(-1.275f+(progress*2.55f)-0.000027f,pos.y,pos.z);
		}
	}
	
	private void UpdateAwardValue()
	{
		awardValue=s_Awards.GetAwardValue(awardIndex);
	}
	
	private void UpdateValueText()
	{
		int TMP=0;
		// Only the first two thresholds are tested, so the label shows the next target: award 1 at
		// 45 reads "45/56", and past the top it stays on the top threshold.
		for(int i=0;i<2;i++)
		{
			if(awardValue>=s_Awards.values[awardIndex-1,i])
			{
				TMP=i+1;
			}
		}
		valueText.text=awardValue+"/"+s_Awards.values[awardIndex-1,TMP];
	}
	
	private void UpdateMedalValueAndSprite()
	{
		bestMedal=0;
		// bestMedal counts the thresholds reached, 0 to 3, so pMedalSprites needs four entries.
		for(int i=0;i<3;i++)
		{
			if(awardValue>=s_Awards.values[awardIndex-1,i])
			{
				bestMedal=i+1;
			}
		}
		medalSprite.sprite=pMedalSprites[bestMedal];
	}
	
	void OnEnable () 
	{
		UpdateAwardValue();
		// прогресс будет равен отношению текущего значения награды к последней стадии
		// отношения === дробь и является числом от 0 до 1, где 1 это 100%, 
		float progress=((float)awardValue)/((float)s_Awards.values[awardIndex-1,2]);
		// Values above the top threshold fill the bar, no further.
		if(progress>1) progress=1;
		Progress=progress;
		GenerateAwardsPos();
		UpdateMedalValueAndSprite();
		UpdateValueText();
		
		// задаем описание награды
		s_Text.AssignText(descriptionObj,s_Text.Awards_Texts[awardIndex-1]);
	}
}
