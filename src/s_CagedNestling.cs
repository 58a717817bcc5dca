/*
 * Keeps the child sprites of a caged nestling layered relative to the parent's renderer, and
 * handles the events that launch the flying nestling and remove the cage. UpdateSortingOrder reads
 * the parent's sorting order and gives the opened cage the same value. It stacks each chain
 * animation one step higher and gives fx_1 a fixed order.
 */
using UnityEngine;

public class s_CagedNestling : MonoBehaviour {
	
	public s_CagedNestling()
	{
	}
	public void UpdateSortingOrder() {

		int myOrder = GetComponent<Renderer>().sortingOrder;

		GameObject OpenCage = transform.Find("cage_opened").gameObject;
		if (OpenCage != null) {
			OpenCage.GetComponent<Renderer>().sortingOrder=myOrder;
		}

		// Chains are offset by 1, 2 and 3, so each draws above the previous one and above the
		// cage. For example, a parent order of 40 gives the chains 41, 42 and 43.
		if (transform.Find("chain_1_animation") != null) {
			GameObject Chain = transform.Find("chain_1_animation").gameObject;
			Chain.GetComponent<Renderer>().sortingOrder=myOrder+1;
		}
		if (transform.Find("chain_2_animation") != null) {
			GameObject Chain = transform.Find("chain_2_animation").gameObject;
			Chain.GetComponent<Renderer>().sortingOrder=myOrder+2;
		}
		if (transform.Find("chain_3_animation") != null) {
			GameObject Chain = transform.Find("chain_3_animation").gameObject;
			Chain.GetComponent<Renderer>().sortingOrder=myOrder+3;
		}


		// fx_1 gets an absolute order of 6000 instead of an offset, which puts it above the 5000
		// used by the flying birds and nestlings.
		if (transform.Find("fx_1") != null) {
			GameObject Chain = transform.Find("fx_1").gameObject;
			Chain.GetComponent<Renderer>().sortingOrder=6000;
		}
		
	}
	private void StartFlyEvent() {
		// Hands control to the s_FlyingNestling on the nestling_fly_animation child, which
		// detaches and flies off on its own.
		GameObject FlyingNestling = transform.Find("nestling_fly_animation").gameObject;
		if (FlyingNestling != null) FlyingNestling.GetComponent<s_FlyingNestling>().StartFlying();
	}

	private void Kill() {
		Destroy(gameObject);
	}
}
