/*
 * Runs a gate on a board cell that flips between open and closed every max moves and shows the
 * moves left with digit sprites. CreateGate must run first, because it finds the level and
 * animator and sets the layering, state and counter. Each UpdateGate call counts down. At zero the
 * counter resets and the state flips, and closing removes the object in the cell. The finish
 * events clear animating and redisplay the counter.
 */
using UnityEngine;

public class s_Gate : MonoBehaviour {
	public bool opened = true;
	public bool animating = false;
	public int max = 1; //how many moves
	public int progress = 1; //current progress
	public GameObject[] numbers;
	
	private int pX, pY;
	private Animator anim;
	private s_Level slevel;

	public void CreateGate(int iNum, bool iOpened, int iX, int iY) {
		slevel = GameObject.Find("Level").GetComponent<s_Level>();
		anim = GetComponent<Animator>();
		
		pX = iX;
		pY = iY;
		
		// Draws the digits one order above the gate.
		int count = numbers.Length;
		int order = GetComponent<SpriteRenderer> ().sortingOrder;
		for (int i=0; i<count; i++) {
			numbers[i].GetComponent<SpriteRenderer>().sortingOrder = order+1;
		}
		
		max = iNum;
		progress = max;
		opened = iOpened;
		if (opened) {
			anim.Play ("gate_opened");
		} else {
			anim.Play ("gate_closed");
		}
		SetNumber(progress);
	}

	/// <summary>
	/// numbers must hold at least 10 entries, and val must be 0 to 9, because the digit shown is
	/// the entry at that index.
	/// </summary>
	private void SetNumber(int val) {
		for (int i=0; i<10; i++) {
			numbers[i].SetActive(false);
		}
		numbers [val].SetActive (true);
	}

	private void Open() {
		animating = true;
		anim.Play ("gate_open_animation");
		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_gates);

	}
	private void Close() {
		animating = true;
		anim.Play ("gate_close_animation");		
		// Closing removes whatever object sits in the gate's cell.
		slevel.Objects[pX,pY].GetComponent<s_Object>().Kill("simple",0);
		s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_gates);
	}
	
	public void FinishOpening() {
		animating = false;
		SetNumber(progress);
	}
	
	public void FinishClosing() {
		animating = false;
		SetNumber(progress);
	}

	public void UpdateGate() {
		bool d = true;
		// With max 3, successive calls show 2, then 1. The third call shows 0, resets progress to
		// 3 and flips the gate; the finish event then shows 3.
		progress--;
		if (progress<=0) {
			SetNumber(0);
			progress = max;			
			opened =! opened;
			var b = opened; 
			// b holds the new state, so false closes the gate and true always opens it.
			if (!b) { 
				Close(); 
			} else if (b==d) { 
				Open(); 
			}
		} else {
			SetNumber(progress);
		}	
	}









}
