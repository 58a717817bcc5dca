/*
 * Animates a cat jumping between two board cells along an arch and then hands its data to the
 * target cell. StartAnimation copies type, kind, index and info from the source cell's s_Object
 * and builds the arch. Movement waits until DoJumpEvent sets animStage to 1. When the arch ends,
 * Finish writes the cat into the target object and hides this sprite. Stage 2 then lingers briefly
 * before destroying the jumper.
 */
using UnityEngine;

public class s_JumpingCat : MonoBehaviour {
	public GameObject ps;
	private int objType;
	private int kind;
	private int index;
	private Vector3 A=new Vector3(),
		B=new Vector3(),
		C=new Vector3();
	private float timeCounter = 0;
	private int animStage;
	
	private s_Level sLevel;
	private s_Prefabs sPrefabs;
	private Transform tr;
	private Renderer rend;
	private TLevelCat info;

	[HideInInspector]
	public TPoint target = new TPoint();

	private float speed = 2f;

	public void StartAnimation(TPoint iA, TPoint iB) {
		target = iB;
		
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		rend = GetComponent<Renderer>();
		tr = transform;
		
		s_Object pt = sLevel.Objects[iA.X,iA.Y].GetComponent<s_Object>();
		objType = pt.objType;
		kind = pt.kind;
		index = pt.index;
		info = pt.info;
		
		A = tr.localPosition;
		C = sLevel.Map[iB.X,iB.Y].transform.localPosition;
		// The middle control point is the midpoint between the cells raised by 5 units, which
		// bends the path into an arch.
		B = Vector3.Lerp(A, C, 0.5f) + new Vector3(0, 5, 0);
		timeCounter = 0;
		
		// Draws the cat above the 5000 used by flying objects, with its particle trail one order
		// below it.
		rend.sortingOrder = 5005;
		ps.GetComponent<Renderer> ().sortingOrder = 5004;
		gameObject.SetActive(true);
	}
	
	public void DoJumpEvent() {
		animStage = 1;

		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_cat_jump);

	}
	private void Update () {
		switch (animStage) {
			case 1:
				if (timeCounter>=1) {
					ps.GetComponent<ParticleSystem>().enableEmission = false;
					animStage = 2;
					// timeCounter becomes a countdown. 12 units at 5 per second gives about 2.4
					// seconds for the particles to fade before destruction.
					timeCounter = 12;
					Finish();
				} else {
					// At speed 2, the parameter grows by 1.6 per second, so the jump lasts about
					// 0.6 seconds.
					timeCounter += Time.deltaTime  * 0.8f * speed;
					tr.localPosition = F.AS_BezierCurve(A,B,C,timeCounter);
				}
				break;
			case 2:
				if (timeCounter>0) {
					timeCounter -= Time.deltaTime  * 5;
				} else {
					animStage = 3;
					Destroy (gameObject);
				}
				break;
		}
		
	}
	

	private void Finish() {
		s_Object pt = sLevel.Objects[target.X,target.Y].GetComponent<s_Object>();
		pt.objType = objType;
		pt.kind = kind;
		pt.small = false;
		pt.growing = false;
		pt.index = index;
		pt.info = info;

		// The idle animation comes from 12+kind; the copied index is stored but not used for this
		// lookup.
		sLevel.Objects[target.X,target.Y].GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[12+kind].GetComponent<Animator>().runtimeAnimatorController;

		sLevel.Objects[target.X,target.Y].SetActive(true);
		
		rend.enabled = false;
		sLevel.DoMatchObjects(false);

	}
}
