/*
 * Toggles a checkbox's state on click, swapping its sprite and playing a click animation and
 * sound; a click made while the click animation is still running is ignored.
 */
using UnityEngine;

public class s_CheckBox : MonoBehaviour {
	
	private bool isChecked;
	public Sprite checkedSprite, unCheckedSprite;
	
	public bool IsChecked {
		get {
			return isChecked;
		}
		set {
			bool a = value;
			
			isChecked = value;
			if (a == false) {
				this.GetComponent<SpriteRenderer>().sprite = unCheckedSprite;
			} else if (a == true) {
				this.GetComponent<SpriteRenderer>().sprite = checkedSprite;
			}
		}
	}
	public void Click() {
		Animator anim = this.GetComponent<Animator>();
		
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("checkbox_click") == false) {
			anim.updateMode = AnimatorUpdateMode.UnscaledTime;
			anim.Play("checkbox_click");
			IsChecked = !IsChecked;
			
			s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_button_click);
		}
	}
}
