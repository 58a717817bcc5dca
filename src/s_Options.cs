/*
 * Runs the options panel. Start fills its captions and button texts and loads the tutorial
 * checkbox from s_Player.tutorial, while DoOpen and DoClose play the open and hide animations.
 * Animation events finish the s_Common.isOptionsNow cycle of 1 opening, 2 open, 3 hiding and 0
 * closed. Closing also writes the checkbox back and saves the player.
 */
using UnityEngine;

public class s_Options : MonoBehaviour {

    public GameObject panel;

    public GameObject titleCaption;

    public GameObject musicCaption;
    public ParticleSystem musicFx;

    public GameObject sfxCaption;
    public ParticleSystem sfxFx;
    
    public GameObject tutorialCaption;
    public GameObject tutorialCheckbox;

    public GameObject buttonCredits;
    public GameObject buttonReset;
    public GameObject buttonBack;

    private Animator anim;

    static public int draged_object = 0;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();

        s_Text.AssignText(titleCaption, s_Text.Options_Title);
        s_Text.AssignText(musicCaption, s_Text.Options_Music_Volume);
        s_Text.AssignText(sfxCaption, s_Text.Options_SoundFx_Volume);
        s_Text.AssignText(tutorialCaption, s_Text.Options_Tutorial);

        s_Button bCredits = buttonCredits.GetComponent<s_Button>();
        bCredits.AssignButton(s_Text.Options_Credits_button, gameObject);

        s_Button bReset = buttonReset.GetComponent<s_Button>();
        bReset.AssignButton(s_Text.Options_Reset_button, gameObject);

        s_Button bBack = buttonBack.GetComponent<s_Button>();
        bBack.AssignButton(s_Text.Options_Back_button, gameObject);

        tutorialCheckbox.GetComponent<s_CheckBox>().IsChecked = s_Player.tutorial;
	}

    public void DoOpen() {
        s_Common.isOptionsNow = 1;

        // The volume particle effects run at normal speed while the panel is open and are sped up
        // threefold in DoClose for the hide.
        musicFx.playbackSpeed = 1.0f;
        sfxFx.playbackSpeed = 1.0f;

        anim.Play("options_open");
        // Unscaled time keeps the panel animating when it is opened from the paused game.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    public void DoClose() {
        musicFx.playbackSpeed = 3.0f;
        sfxFx.playbackSpeed = 3.0f;

        // The setting is stored and saved on every close, whether or not it changed.
        s_Player.tutorial = tutorialCheckbox.GetComponent<s_CheckBox>().IsChecked;
        s_Player.Save();

        s_Common.isOptionsNow = 3;
        anim.Play("options_hide");
    }

    // Animation's event. Called when panel is showen
    public void OpenEvent() {
        s_Common.isOptionsNow = 2;
    }

    // Animation's event. Called when panel is hidden
    public void HideEvent() {
        s_Common.isOptionsNow = 0;
    }
}
