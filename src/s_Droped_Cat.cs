/*
 * Drops a cat onto a board cell and turns the object in that cell into a cat. CreateCat picks the
 * cell, either fixed in the level data or a free one from s_Level. It then layers and parents
 * itself under that cell and registers itself as the block's newcat. If no cell is free, the cat
 * goes back to the front of LevelCats and this object is destroyed. FinishCreating or UpdateCat
 * start the drop, MiddleDrop removes the cell's current object, and FinishDroping rewrites that
 * cell's s_Object as a type 5 cat and reruns matching.
 */
using UnityEngine;
using System.Collections;

public class s_Droped_Cat : MonoBehaviour {
	public TLevelCat info = new TLevelCat();
	private int pX;
	private int pY;
	private int kind;
	private int index;
	private float delay;
	private s_Level slevel;
	private s_Prefabs sPrefabs;
	private Transform tr;
	private Animator anim;
	private GameObject cat;
	private GameObject fx;
	// 0 - holdin
	// 1 - created, waiting for shadow to disappear		
	// 2 - finish creating - no shadow
	// 3 - drop animation
	public int stage = 0;
	
	public s_Droped_Cat()
	{
	}
	
	public void CreateCat(TLevelCat lc, float iDelay) {

		slevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		anim = GetComponent<Animator>();
		
		info = lc;
		// A pos.X of -1 means no fixed cell, so a free cell is requested from the level; a
		// returned X of -1 means none was found.
		if (lc.pos.X!=-1) {
			pX = lc.pos.X;
			pY = lc.pos.Y;
		} else {
			TPoint tp = slevel.GetAvailableMapCoordForCat();
			pX = tp.X;
			pY = tp.Y;
		}
		if (pX != -1) {

			tr = transform;
			cat = tr.Find("cat").gameObject;
			fx = tr.Find("fx").gameObject;
			// The dropper and its fx draw one order below the cell's object, so they start behind
			// it.
			int order = slevel.Objects[pX,pY].GetComponent<Renderer>().sortingOrder;
			GetComponent<Renderer>().sortingOrder = order-1;
			fx.GetComponent<Renderer>().sortingOrder = order-1;
			tr.position = slevel.Objects[pX,pY].transform.position;
			tr.parent = slevel.Map[pX,pY].transform;
			gameObject.name = "newcat";
			
			kind = lc.kind;
			// Adding 12 to kind selects the cat entry in pObjects_IdleAnimations, the same 12+kind
			// lookup used by s_MovingCat and s_JumpingCat. For example, kind 2 gives index 14.
			index = lc.kind+12+0; 
			delay = iDelay;
			
			slevel.Map[pX,pY].GetComponent<s_Block>().newcat = gameObject;
			slevel.Objects[pX,pY].GetComponent<s_Object>().info = info;
			
			gameObject.SetActive(true);
		} else {
			// Puts the cat back at the head of LevelCats with a count of 1 and droped false, then
			// removes this object.
			TLevelCat tlc = new TLevelCat();
			tlc = lc;
			tlc.count = 1;
			tlc.droped = false;
			slevel.LevelCats.Insert(0,tlc);
			Kill();
		}
		
	}
	
	private void StartDroping() {
		stage = 3;
				
		// Lifts the falling cat sprite to order 3000 so it passes above the board objects.
		cat.GetComponent<Renderer>().sortingOrder = 3000;
		// A positive delay waits in dropAwaiting before playing the same drop state. Calling
		// anim.Update right after Play applies the new state in the current frame.
		if (delay>0) {
			StartCoroutine( dropAwaiting() );
		} else {
			anim.Play("Cat_1_drop_drop");
			anim.Update(Time.deltaTime);
		}


	}
	private IEnumerator dropAwaiting() {
		yield return new WaitForSeconds(delay);
		anim.Play("Cat_1_drop_drop");
		anim.Update(Time.deltaTime);
	}
	public void FinishCreating() {
		stage = 2;
		// With a shadow, the drop waits for UpdateCat; without one, it starts as soon as creation
		// finishes.
		if (!info.shadow) StartDroping();
	}
	public void MiddleDrop() {	
		// Midway through the drop, the object already in the cell is removed so the cat can
		// replace it.
		slevel.Objects[pX,pY].GetComponent<s_Object>().Kill("simple",0);
		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_cat_drop);
	}
	public void FinishDroping() {
		GameObject obj = slevel.Objects[pX,pY];
		s_Object sobj = obj.GetComponent<s_Object>();
		sobj.objType = 5;
		sobj.kind = kind;
		sobj.small = false;
		sobj.growing = false;
		sobj.index = index;

		Animator objAnim = obj.GetComponent<Animator>();
		// Takes both the controller and the sprite from the idle prefab, so the cell and the
		// dropper show the cat's idle look.
		objAnim.runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[index].GetComponent<Animator>().runtimeAnimatorController;

		GetComponent<SpriteRenderer>().sprite = sPrefabs.pObjects_IdleAnimations[index].GetComponent<SpriteRenderer>().sprite;
		
		// The cell object is activated only after the next fixed update, while DoMatchObjects runs
		// right away on the rewritten data.
		StartCoroutine( ActivateObject(obj) );

		slevel.DoMatchObjects(false);
	}
	private IEnumerator ActivateObject(GameObject iObj) {
		yield return new WaitForFixedUpdate(); 
		iObj.SetActive(true);
	}

	public void Kill() {
		Destroy(gameObject);
	}

	public void UpdateCat() {
		// Stages 0 to 2 start the drop. At stage 3 the drop is already running, so a repeated call
		// does nothing.
		if (stage<=2) StartDroping();
	}
}
