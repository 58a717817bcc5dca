/*
 * Shows and hides the level popup through its animator and tracks s_Common.isPopupNow as 1
 * showing, 2 shown, 3 hiding and 0 gone. The debug flag skips the popup by deactivating the
 * object.
 */
using UnityEngine;

public class s_Popup : MonoBehaviour {

    public void StartShowEvent(bool iFirst) {

        if (!s_Common.debug_hide_popup) {
            first = iFirst;

            Animator a;
            a = (Animator)GetComponent<Animator>();
            a.Play("Popup_show");
            a.Update(Time.deltaTime);
            s_Common.isPopupNow = 1;

            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_popup, s_Audio.instance.clips.clip_popup[0]);
        } else {
            gameObject.SetActive(false);
            s_Common.isPopupNow = 0;
        }
    }

    public void StartHideEvent() {
        Animator a;
        a = (Animator)GetComponent<Animator>();
        a.Play("Popup_hide");
        s_Common.isPopupNow = 3;

        s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_popup, s_Audio.instance.clips.clip_popup[1]);
    }

    // View even handler
    public void OpenEvent() {
        s_Common.isPopupNow = 2;
    }

    // Hide even handler
    public void HideEvent() {
        s_Common.isPopupNow = 0;

        // first is static and is set on each show, so the tutorial check runs only after hiding a
        // popup that was shown with true.
        if (first) {
            s_Tutorial.Check();
        }
    }

    static public bool first = true;
}
