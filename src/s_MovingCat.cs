/*
 * Slides a cat one cell in a direction and then writes the cat into the object at the destination
 * cell. StartMoving copies data from the source s_Object and finds the destination by adding
 * F.dir[direction] to the source cell. It also reparents under LevelContainer and records the
 * start and end local positions. Update interpolates between them, and Finish writes the data,
 * activates the cell, destroys this mover and reruns matching.
 */
using UnityEngine;

public class s_MovingCat : MonoBehaviour {

	private int objType;
	private int kind;
	private int index;
	private Vector2 vA, vB;
	private s_Level sLevel;
	private s_Prefabs sPrefabs;
	private GameObject levContainer;
	private Transform tr;		
	private float timeCounter = 0;
	private TLevelCat info;

	[HideInInspector]
	public TPoint b = new TPoint();
	private float speed = 2f;

	public void StartMoving(int direction, int iX, int iY) {
		
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		levContainer = GameObject.Find("LevelContainer");

		s_Object pt = sLevel.Objects[iX,iY].GetComponent<s_Object>();
		objType = pt.objType;
		kind = pt.kind;
		index = pt.index;
		info = pt.info;
		
		// For example, a direction offset of (1, 0) moves the cat from cell (3, 4) to cell (4, 4).
		b.X = iX+F.dir[direction].X; 
		b.Y = iY+F.dir[direction].Y; 
		
		tr = transform;
		tr.parent = levContainer.transform;
		
		vA = (Vector2)tr.localPosition;
		vB = (Vector2)sLevel.Map[b.X,b.Y].transform.localPosition;
		
		timeCounter = 0;
		
		gameObject.SetActive(true);

		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_cat_move);
	}

	private void Finish() {
		GameObject mobj = sLevel.Objects[b.X,b.Y];
		s_Object pt = mobj.GetComponent<s_Object>();
		pt.objType = objType;
		pt.kind = kind;
		pt.small = false;
		pt.growing = false;
		pt.index = index;
		pt.info = info;

		Animator objAnim = mobj.GetComponent<Animator>();
		// The idle animation is chosen by 12+kind, the cat range of pObjects_IdleAnimations.
		objAnim.runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[12+kind].GetComponent<Animator>().runtimeAnimatorController;

		mobj.SetActive(true);
		
		// Destroy takes effect at the end of the frame, so DoMatchObjects still runs after it.
		Destroy (gameObject); 
		sLevel.DoMatchObjects(false);
		
	}
	
	private void Update () {
		// At speed 2, the slide lasts half a second; Vector2.Lerp clamps the parameter, so the
		// final frame lands exactly on the target.
		timeCounter+= Time.deltaTime  * speed;
		transform.localPosition =  (Vector3) Vector2.Lerp (vA,vB,timeCounter);
		if (timeCounter>=1) { 
			Finish (); 
		}
	}
}
