/*
 * Plays a cat match: the matched birds fly onto the cat, the cat bounces, and then it flies upward
 * and destroys itself. StartAnimation hides each matched board object and shows a bird sprite in
 * its place. Each bird goes to a slot above the cat through s_MatchCatBird.MoveTo, and a random
 * bubble appears. Update walks through the listed stages. It idles at stage 2 until the last
 * s_MatchCatBird sets stage 3. Stage 3 reruns matching and generates new cats, and stage 4 moves
 * the cat upward.
 */
using UnityEngine;
using System.Collections.Generic;
public class s_MatchCat : MonoBehaviour {
	
	public float speedAcc;
	public float speedMax;
	public GameObject[] birds;
	public GameObject[] bubbles; //to vybor spravnej bubliny
	[HideInInspector]
	public int birdsCount;
	[HideInInspector]
	public int animStage;
	//0 - nothing
	//1 - animate bounce
	//2 - start birds animation
	//3 - finish creating
	//4 - fly away
	//5 - kill self

	private UnityEngine.Vector3 target;
	
	private float TimeCounter;
	
	private Transform tr;
	private Vector3 startPos;
	private s_Level slevel;
	private s_Prefabs sPrefabs;
	private GameObject flySprite;

	private float speed = 0;
	
	public void StartAnimation(List<TPoint> iBirds) {
		slevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();

		tr = transform;

		GameObject levContainer = GameObject.Find("LevelContainer");
		tr.parent = levContainer.transform;

		flySprite = tr.Find("fly_animation").gameObject;

		animStage = 1;
		TimeCounter = 0;
		speed = 0;
		
		startPos = tr.position;

		
		// The integer range gives 0 to 3, so bubbles needs at least four entries; the chosen
		// bubble starts fully transparent.
		int rnd = Random.Range(0,4);
		bubbles[rnd].GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
		bubbles[rnd].SetActive(true);
		
		gameObject.SetActive(true);
		
		birdsCount = iBirds.Count;
		// birds needs at least as many entries as iBirds. Only indices 0 to 3 have slot offsets;
		// any later bird gets a zero offset.
		for (int i=0; i<birdsCount; i++) {
			GameObject go = slevel.Objects[iBirds[i].X,iBirds[i].Y];
			birds[i].transform.position = go.transform.position;
			
			int num = go.GetComponent<s_Object>().kind;
			// Bird kind is 1-based, and i%2 alternates between two animation variants for
			// neighbouring birds.
			birds[i].GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pBirds_MatchCatAnimations[num-1,i%2].GetComponent<Animator>().runtimeAnimatorController;
			
			birds[i].SetActive(true);
			birds[i].GetComponent<Renderer>().sortingOrder = go.GetComponent<Renderer>().sortingOrder+1;
			
			Vector3 rndp = new Vector3();
			switch (i) {
			case 0:
				rndp = new Vector3(-0.546f, 0.7f, 0);
				break;
			case 1:
				rndp = new Vector3(0.546f, 0.7f, 0);
				break;
			case 2:
				rndp = new Vector3(-0.3f, 0.8f, 0);
				break;
			case 3:
				rndp = new Vector3(0.3f, 0.8f, 0);
				break;
			}
			birds[i].GetComponent<s_MatchCatBird>().MoveTo(tr.position+rndp);
			
			// A matched object that is currently selected is deselected before it is hidden.
			if (iBirds[i].X == slevel.Checked_x && iBirds[i].Y == slevel.Checked_y) slevel.UnCheckObject();
			go.SetActive(false);
		}

		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_cat_match, s_Audio.instance.clips.clip_cat_match);

	}
	
	private void Update () {
		switch (animStage) {
		case 1:		
			// The bounce runs at 22 radians per second and stops after pi, so it lasts about 0.14
			// seconds and peaks at 0.032 units.
			TimeCounter += Time.deltaTime * 22;
			
			float toy = Mathf.Abs(Mathf.Sin(TimeCounter))*0.04f;
			if (TimeCounter>3.14f) {
				toy = 0;
				animStage = 2;
			}
			
			tr.position = startPos + new Vector3(0, toy*0.8f, 0);
			
			break;
		case 3:
			// The flight target is 10 units above the cat's resting position.
			target = tr.position + new Vector3(0,10,0);
			TimeCounter = 0;
			animStage = 4;
			//bgrd
			int match_order = 5000;
			GetComponent<Renderer>().sortingOrder = match_order;
			for (int i=0; i<birds.Length; i++) {
				birds[i].GetComponent<Renderer>().sortingOrder = match_order-1;
			}
			flySprite.SetActive(true);
			gameObject.GetComponent<Renderer>().enabled = false;

			slevel.DoMatchObjects(false);
			slevel.GenerateNewCats();
			break;
		case 4:	
			if (speed < speedMax) speed += Time.deltaTime * speedAcc;
			TimeCounter += Time.deltaTime  * speed;
			// At 0.8 the counter snaps to 1, so this frame's lerp lands exactly on the target, and
			// stage 5 destroys the cat on the next frame.
			if (TimeCounter>=0.8) {
				TimeCounter = 1;	
				animStage = 5;
			}
			
			tr.position = UnityEngine.Vector2.Lerp(startPos, target, TimeCounter);
			
			break;
		case 5:	
			Destroy(gameObject);			
			break;
		}

	}
}
