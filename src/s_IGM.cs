/*
 * Runs the in-game pause menu. InitializeIGM sets its title and tags five buttons, StartShowEvent
 * freezes game time and audio and plays the show animation, and StartHideEvent restores both and
 * plays the hide animation. s_Common.isIgmNow tracks it as 1 opening, 2 open, 3 hiding and 0
 * closed, with the last steps set by animation events.
 */
using UnityEngine;
using TMPro;

public class s_IGM : MonoBehaviour {

    public GameObject panel;
    public GameObject black_rect;
    public GameObject title;

    public GameObject buttonContinue, buttonReplay, buttonOptions, buttonHelp, buttonExit;

    public GameObject options, help;

    public void InitializeIGM() {
        s_Text.AssignText(title, s_Text.igm_title);

        
        s_Button bContinue = buttonContinue.GetComponent<s_Button>();
        bContinue.AssignButton(s_Text.igm_button_continue, gameObject);
        bContinue.kind = TButtonKind.Continue;

        s_Button bReplay = buttonReplay.GetComponent<s_Button>();
        bReplay.AssignButton(s_Text.igm_button_restart, gameObject);
        bReplay.kind = TButtonKind.Replay;

        s_Button bOptions = buttonOptions.GetComponent<s_Button>();
        bOptions.AssignButton(s_Text.igm_button_options, gameObject);
        bOptions.kind = TButtonKind.Options;

        s_Button bHelp = buttonHelp.GetComponent<s_Button>();
        bHelp.AssignButton(s_Text.igm_button_help, gameObject);
        bHelp.kind = TButtonKind.Help;        

        s_Button bExit = buttonExit.GetComponent<s_Button>();
        bExit.AssignButton(s_Text.igm_button_exit, gameObject);
        bExit.kind = TButtonKind.Exit;
    }

    public void StartShowEvent() {
        // Time is frozen before the animation starts, and the animator update right after applies
        // the new state at once instead of waiting for the next frame.
        Time.timeScale = 0;

        Animator a;
        a = (Animator)GetComponent<Animator>();
        a.Play("IGM_show");
        a.Update(Time.deltaTime);
        s_Common.isIgmNow = 1;

        s_Audio.instance.Pause(true);
    }

    public void StartHideEvent() {
        Time.timeScale = 1;

        Animator a;
        a = (Animator)GetComponent<Animator>();
        a.Play("IGM_hide");
        s_Common.isIgmNow = 3;

        s_Audio.instance.Pause(false);
    }

    /// <summary>
    /// Closes instantly with no hide animation: restores time, stops the animator and deactivates
    /// the panel and backdrop.
    /// </summary>
    public void Close() {
        Time.timeScale = 1;

        Animator a;
        a = (Animator)GetComponent<Animator>();
        a.Play("Stoped");

        panel.SetActive(false);
        black_rect.SetActive(false);

        s_Common.isIgmNow = 0;
    }

    // View even handler
    public void OpenEvent() {
        // The banner is shown only once the show animation has finished.
        s_Advertise.ShowAppodealBanner(true);
        s_Common.isIgmNow = 2;
    }

    // Hide even handler
    public void HideEvent() {
        s_Common.isIgmNow = 0;
    }
}
