/*
 * Passes a grow-up event on to the s_Object at cell (pX, pY) so it can finish growing, and can
 * destroy itself. The level is looked up in Awake, so it is ready before any event arrives.
 */
using UnityEngine;

public class s_GrowupBird : MonoBehaviour {
	public int pX;
	public int pY;
	public int objType;
	public int kind;

	private s_Level sLevel;

	public s_GrowupBird()
	{
	}


	private void Awake() {
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
	}

	public void GrowUpEvent() {
		sLevel.Objects[pX,pY].GetComponent<s_Object>().GrowUpFinished();
	}

	public void Kill() {
		Destroy(gameObject);
	}


}
