/*
 * Animates a matched bird flying up off the board along a Bezier curve, then destroys it.
 * StartFlying copies the position and kind of the object at a board cell and picks a fly animation
 * by kind. It also counts crowns for awards and places the curve's control points. Update speeds
 * the bird up, advances it along the curve and turns it to face its heading.
 */
using UnityEngine;

public class s_FlyingBird : MonoBehaviour {

	private Vector3 A=new Vector3(),
		B=new Vector3(),
		C=new Vector3(),
		newPos = new Vector3(),
		diff=new Vector3();

	private float timeCounter = 0;
	private float speed=0;
	private float speedMax;
	private Animator anim;
	private s_Level sLevel;
	private s_Prefabs sPrefabs;
	private Transform tr;
	private Renderer rend;
	
	public s_FlyingBird()
	{
	}
	
	void Update () {
		if (timeCounter>=1) {
			Destroy (gameObject);
		} else {
			// Speed grows by 1 per second toward speedMax, and the animation plays faster with it,
			// going from about 6 up to about 9 at speed 1.5.
			if (speed < speedMax) speed += 1*Time.deltaTime;
			anim.speed = (6+speed*2);
			// At full speed the curve parameter grows by 1.2 per second. Once it reaches 1, the
			// next frame destroys the bird.
			timeCounter += Time.deltaTime  * 0.8f * speed;
			newPos = F.AS_BezierCurve(A,B,C,timeCounter);

			diff = newPos-tr.position;
			diff.Normalize();
			// Heading angle in degrees; the -90 turns the sprite's up axis toward the direction of
			// travel.
			float rot_z2 = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
			tr.rotation = Quaternion.Euler(tr.rotation.eulerAngles.x,tr.rotation.eulerAngles.y, rot_z2-90);
			
			tr.position = newPos;
		}
	}
	
		
	public void StartFlying(int pX, int pY) {
		
		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_bird_match, s_Audio.instance.clips.clip_bird_match);
		
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		tr = transform;
		
		GameObject levContainer = GameObject.Find("LevelContainer");
		tr.parent = levContainer.transform;

		rend = GetComponent<Renderer>();
		anim = GetComponent<Animator>();
		
		int num = sLevel.Objects[pX,pY].GetComponent<s_Object>().kind;
		if (num == 7) { // crown
			s_Player.award_CrownsKilled++;
			s_Awards.CheckForNewAwards(null);
		}
		tr.position = sLevel.Objects[pX,pY].transform.position;
		// Kind is 1-based here, so kind 1 uses pBirds_FlyAnimations[0].
		anim.runtimeAnimatorController = sPrefabs.pBirds_FlyAnimations[num-1].GetComponent<Animator>().runtimeAnimatorController;

		A = tr.position;
		// The integer Random.Range gives x from -10 to 9, so the curve ends at a random point high
		// above the board.
		B = new Vector2(Random.Range(-10,10),7);
		C = new Vector2(Random.Range(-10,10),10);
		timeCounter = 0;		
		speedMax = 1.5f;
		speed = 0.05f;

		// The bird is turned toward B before the first frame, so it starts already facing its
		// path.
		Vector3 difff = B-tr.position;
		difff.Normalize();
		float a = Mathf.Atan2(difff.y, difff.x) * Mathf.Rad2Deg;
		tr.rotation = Quaternion.Euler(tr.rotation.eulerAngles.x,tr.rotation.eulerAngles.y, a-90);
		
		rend.sortingOrder = 5000;
		gameObject.SetActive(true);

	}


	
}
