/*
 * Moves one bird sprite along a short, randomly bent arc into its slot on the matching cat and
 * reports its arrival to the owning s_MatchCat. sMatchCat must be assigned before the bird reaches
 * its slot.
 */
using UnityEngine;

public class s_MatchCatBird : MonoBehaviour {

	private Vector3 A=new Vector3(),
		B=new Vector3(),
		C=new Vector3();
	private float timeCounter = 0;
	private float speed=0;
	
	private int animStage = 0;
	
	public s_MatchCat sMatchCat;
	private Transform tr;
	
	public s_MatchCatBird()
	{
	}
	
	public void MoveTo(Vector3 iC) {
		tr = transform;
		
		A = tr.position;
		C = iC;
		// A random sideways shift of ±0.4 and a lift of 0.2 to 0.3 keep the birds from following
		// identical paths.
		B = Vector3.Lerp(A, C, 0.5f) + new Vector3(Random.Range(-0.4f,0.4f), Random.Range(0.2f,0.3f), 0);
		timeCounter = 0;
		
		animStage = 1;
		speed = 1.9f;
	}
	
	private void Update () {
		switch (animStage) {
		case 1:
			if (timeCounter>=1) {
				animStage = 2;
				// Each bird decrements the shared count once, because stage 2 stops further
				// updates. The last one to arrive moves the cat to stage 3.
				sMatchCat.birdsCount--;
				if (sMatchCat.birdsCount<=0) {
					sMatchCat.animStage = 3;
				}
			} else {
				// At speed 1.9, the flight takes about 0.53 seconds.
				timeCounter += Time.deltaTime  * speed;
				tr.position = F.AS_BezierCurve(A,B,C,timeCounter);
			}
			break;
		}
		
	}

}
