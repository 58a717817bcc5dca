/*
 * Flies a freed nestling down off the board along a Bezier curve and updates level progress when
 * it launches. StartFlying moves it under LevelContainer and sets control points below it. It then
 * asks the level for new cats, decrements nestlings_left, refreshes the task panel and checks
 * whether the level is finished. Update moves it until the curve parameter reaches 1 and then
 * destroys it.
 */
using UnityEngine;

public class s_FlyingNestling : MonoBehaviour {

	private Vector3 A=new Vector3(),
		B=new Vector3(),
		C=new Vector3();
	private float timeCounter = 0;
	private float speed=0;
	private float speedMax;
	private Animator anim;
	private s_Level slevel;
	private s_Prefabs sPrefabs;
	private Transform tr;
	private Renderer rend;
	
	public s_FlyingNestling()
	{
	}
	
	void Update () {
		if (timeCounter>=1) {
			Destroy (gameObject);
		} else {
			// Speed starts at 0 and grows by 0.5 per second, so the flight eases out. After one
			// second, speed is 0.5 and the curve parameter has only reached about 0.2.
			if (speed < speedMax) speed += 0.5f*Time.deltaTime;
			timeCounter += Time.deltaTime  * 0.8f * speed;
			
			tr.position = F.AS_BezierCurve(A,B,C,timeCounter);
		}
	}
	
		
	public void StartFlying() {
		
		slevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		tr = transform;
		rend = GetComponent<Renderer>();

		anim = GetComponent<Animator>();
		
		GameObject levContainer = GameObject.Find("LevelContainer");
		tr.parent = levContainer.transform;
		tr.position = tr.position;

		A = tr.position;
		// Negative y targets send the nestling downward, the opposite of the birds.
		B = new Vector2(Random.Range(-10,10),-7);
		C = new Vector2(Random.Range(-10,10),-10);
		timeCounter = 0;		
		speedMax = 1.5f;
		speed = 0;
		rend.sortingOrder = 5000;
		gameObject.SetActive(true);
		
		slevel.GenerateNewCats();
		
		s_Player.nestlings_left--;
		s_Game sGame = GameObject.Find("Game").GetComponent<s_Game>();
		s_GameInterface sGameInterface = sGame.transform.Find("GameInterface").GetComponent<s_GameInterface>();
		sGameInterface.UpdatePanelTask1();
		sGame.CheckForFinishLevel();

	}


	
}
