using UnityEngine;
using OnePF;

public class s_Block : MonoBehaviour 
{
	public int kind;
	[HideInInspector]
	public float waterOffset;
	[HideInInspector]
	public int pX;	//Position on Map
	[HideInInspector]
	public int pY;
	[HideInInspector]
	public int AnimStage = 0;
	[HideInInspector]
	public float timeCounter;
	[HideInInspector]
	public float animCounter = 0.0f;
	[HideInInspector]
	public Vector2 startPos;
	private Vector2 offsetPos;
	private Transform tr;
	private GameObject level;
	private s_Level slevel;
	private s_Algorithms sAlg;
	public GameObject lightSprite;
	public GameObject gate;	//Only cats!
	public GameObject newcat;	//Only gates!
	//Gate
	private Material lightMat;
	public bool arrow = false;
	public bool waterAnim = false;
	public GameObject fx;
	
	private void Start()
	{
		tr = transform;
		
		GameObject level = GameObject.Find("Level");
		slevel = level.GetComponent<s_Level>();
		sAlg = GameObject.Find("MainObject").GetComponent<s_Algorithms>();
		timeCounter = 0.0f;
		
		lightMat = lightSprite.GetComponent<Renderer>().material;
	}
	
	/// <summary>
	/// Stage 1 slides the block from 0.2 below startPos back to startPos over 0.2 s (speed 5),
	/// fading the light sprite out, then returns to stage 0.
	/// </summary>
	private void Update()
	{
		float speed = 5.0f;
		switch(AnimStage)
		{
			case 1:	//Cats - opening
			
				timeCounter += Time.deltaTime * speed;
				if(timeCounter >= 1.0f)
				{
					timeCounter = 1.0f;
					AnimStage = 0;
					lightSprite.SetActive(false);
				}
				
				Color c = lightMat.color;
				lightMat.color = new Color(c.r,c.g,c.b,1.0f - timeCounter);
				tr.localPosition = Vector2.Lerp(offsetPos,startPos,timeCounter);
			
			break;
		}
	}
	
	//When player click on Object (on grid or pisition)
	public void MapClick()
	{
		GameObject objectOnMap = slevel.Objects[pX, pY];
		s_Object sObject = objectOnMap.GetComponent<s_Object>();
		Renderer r = slevel.Objects[pX,pY].GetComponent<Renderer>();
		if(objectOnMap.activeSelf && !sObject.small)	//Click on objects
		{
			// Clicking the selected object again clears the selection.
			if(sObject.pX == slevel.Checked_x && sObject.pY == slevel.Checked_y)
			{
				//Click on already checked - cancel
				slevel.UnCheckObject();
			}
			else
			{
				//Objects can be highlighted only when all moves counter > 0
				//and also, object are not visible obstacle
				//and the object are unbounded (CLAW can move into this space)
				if(!sObject.bounded && !sObject.growing)
				{
					if(sObject.objType == (int)TObjectType.Bird || sObject.objType == (int)TObjectType.Arrow 
					|| sObject.objType == (int)TObjectType.Cat_penguin || sObject.objType == (int)TObjectType.Cat_panda)
					{
						// Only idle objects (AnimStage 0) can be selected; animating ones ignore
						// clicks.
						if(sObject.AnimStage == 0)
						{
							//Select object
							slevel.Checked_x = pX;
							slevel.Checked_y = pY;
							sObject.ClickObject();
						}
						else
						{
							//Object was destroyed (waited)
						}
					}
					else if(sObject.objType == (int)TObjectType.Statue
						&& slevel.GetObjectType(slevel.Checked_x,slevel.Checked_y) == (int)TObjectType.Bird
						&& slevel.NoOneMoveToThisPlace(pX,pY))
					{				
						TAlgResult res = new TAlgResult();
						res = sAlg.FindPath(F.Point(slevel.Checked_x,slevel.Checked_y),F.Point(pX,pY));
						if(res.PathWasFound) 
						{
							//Send switch on object
							s_Object secondObj = slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>();
							secondObj.StartMovingObject(res.Path);
							slevel.UnCheckObject();
						}
					}
					// An UnBird cell is a target only for a selected panda with kind 5.
					if(sObject.objType == (int)TObjectType.UnBird
					&& slevel.GetObjectType(slevel.Checked_x,slevel.Checked_y) == (int)TObjectType.Cat_panda
					&& slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>().kind == 5)
					{
						if(slevel.NoOneMoveToThisPlace(pX,pY))
						{
							TAlgResult res = new TAlgResult();
							res = sAlg.FindPath(F.Point(slevel.Checked_x,slevel.Checked_y), F.Point(pX,pY));
							if(res.PathWasFound) 
							{
								//Send switch on object
								s_Object secondObj = slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>();
								secondObj.StartMovingObject(res.Path);
								slevel.UnCheckObject();
							}
						}
					}
					else
					{
						//Maybe click on Cat or something (can't help)
					}
				}
			}
		}
		else
		{
			//Click on clear space!
			if(base.gameObject.activeSelf && slevel.CheckForMultiplyMovesAbility() && CheckGate(true) && CheckCatShadow(slevel.Checked_x,slevel.Checked_y) && CheckBoss())
			{
				//First - check and play animation for boss
				if(CheckBoss())
				{
					StartAnimation();
				}
				// Checked_x of -1 means nothing is selected; the selection is cleared below even
				// when no move starts.
				if(slevel.Checked_x != -1 && slevel.Checked_y != -1 && slevel.NoOneMoveToThisPlace(pX,pY) && !sObject.growing && (!sObject.bounded || sObject.small))
				{
					//Move selected object
					TAlgResult res = new TAlgResult();

					res = sAlg.FindPath(F.Point(slevel.Checked_x,slevel.Checked_y), F.Point(pX,pY));
					if(res.PathWasFound) 
					{
						//Send switch on object
						s_Object secondObj = slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>();
						secondObj.StartMovingObject(res.Path);
					}
				}
				slevel.UnCheckObject();
			}
			else
			{
				//Click on space
			}
		}
	}
	
	public void StartAnimation()
	{

		offsetPos = new Vector2(startPos.x, startPos.y - 0.2f);
		timeCounter = 0.0f;
		AnimStage = 1;
		lightSprite.SetActive(true);
		Color c = lightMat.color;
		lightMat.color = new Color(c.r,c.g,c.b,1.0f);
	}

	//Checks for gate!
	/////////////////////////////////////////////////
	//Actual only for clawboxes
	//@true - for players
	//@false - if object - robot
	public bool CheckGate(bool checkForProhibition)
	{
		bool res = true;
		if(gate != null)
		{
			if(!gate.GetComponent<s_Gate>().opened)
			{
				//Gate are locked
				res = false;
			}
			else if(checkForProhibition)
			{
				//Gate are opened
				if(!slevel.BirdsCanMoveOnGates)
				{
					res = false;
				}
				
				int t = slevel.GetObjectType(slevel.Checked_x,slevel.Checked_y);
				if(t == (int)TObjectType.Bird)
				{
					res = false;
				}
				if(t == (int)TObjectType.Cat_panda && slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>().kind == 5)
				{
					res = false;
				}
			}
		}
		return res;
	}
	
	//Checks for Shadow Object (when new cat will be not here)
	public bool CheckCatShadow(int iX, int iY)
	{
		bool res = true;
		if(newcat != null && iX != -1 && iY != -1)
		{
			if(slevel.Objects[iX,iY].GetComponent<s_Object>().objType == (int)TObjectType.Bird)
			{
				res = false;
			}
		}
		return res;
	}

	//Checks for boss
	public bool ThisIsBoss()
	{
		bool res = false;
		if(slevel.boss)
		{
			if(pX == slevel.boss_pos.X && pY == slevel.boss_pos.Y || pX == (slevel.boss_pos.X + 1) && pY == (slevel.boss_pos.Y))
			{
				res = true;
			}
		}
		return res;
	}

	public bool CheckBoss()
	{
		bool res = true;
		if(ThisIsBoss())
		{
			res = DragedBonusForBoss();
		}
		return res;
	}

	public bool DragedBonusForBoss()
	{
		bool res = false;
		if(slevel.Checked_x != -1)
		{
			s_Object sObject = slevel.Objects[slevel.Checked_x,slevel.Checked_y].GetComponent<s_Object>();
			if(sObject.objType == (int)TObjectType.Cat_panda && sObject.kind == 5)
			{
				res = true;
			}
		}
		return res;
	}
}
