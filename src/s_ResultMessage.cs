/*
 * Shows the end-of-level result panel. StartEvent records the outcome in the player's saved
 * progress and fills in the score, task and award texts. It then scales and centers the panel on
 * the main camera, starts its show animation and stacks the text blocks downward by their measured
 * heights. s_Common.isResultMessageNow is set to 1 when StartEvent runs and to 2 by OpenEvent.
 * Each sound method picks one of two clips, by task2state or by whether the level was completed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class s_ResultMessage : MonoBehaviour
{

    public GameObject gameObj;
    public GameObject mapObj;

    public GameObject Container;
    public GameObject title;
    public GameObject scoreTitle;
    public GameObject scoreValue;
    public GameObject task1Title;
    public GameObject task1Value;
    public GameObject task2Title;
    public GameObject task2Value;
    public GameObject awardTitle;
    public GameObject awardValueEgg;
    public Sprite[] pEggs;
    public GameObject button_1;
    public GameObject button_2;

    /// <summary>
    /// Outcome passed to StartEvent. PlayFinishSound reads it, so StartEvent has to run first.
    /// </summary>
    private bool completed;

    public void StartEvent(bool iCompleted)
    {

        // Pads the level to two digits in the event name: level 7 logs Level_<07>_Complete and
        // level 12 logs Level_<12>_Complete. The event is logged for failed levels too.
        if (s_Player.level <= 9)
        {
            s_Flurry.LogEvent("Level_<0" + s_Player.level + ">_Complete");
        }
        else {
            s_Flurry.LogEvent("Level_<" + s_Player.level + ">_Complete");
        }

        this.completed = iCompleted;
        s_GameInterface sGameInterface = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();

        if (completed) {
            sGameInterface.UpdatePanelTask2(true);

            // levels is indexed from zero while s_Player.level starts at 1. Only a higher task
            // state replaces the stored one, so a worse replay keeps the best result.
            if (s_Player.levels[s_Player.level-1] < s_Player.task2state) {
                s_Player.levels[s_Player.level - 1] = s_Player.task2state;
            }

            s_Player.score += s_Player.levelScore;

            s_Awards.CheckForNewAwards(null);
        }        
        s_Player.Save();

        s_Level sLevel = gameObj.GetComponent<s_Game>().sLevel;

        // main title
        s_Text.AssignText(title, s_Text.result_title);
        s_Text.AssignText(scoreTitle, s_Text.result_score);
        scoreValue.GetComponent<TextMeshPro>().text = s_Player.levelScore.ToString();
        
        // task1
        if (sLevel.mission == TMission.mission_boss_1)
        {
            s_Text.AssignText(task1Title, s_Text.result_boss_defeated);
            task1Value.GetComponent<TextMeshPro>().text = string.Empty;
        }
        else {
            s_Text.AssignText(task1Title, s_Text.result_nestlings_saved);
            int nestlings = s_Player.nestlings_max;
            // Saved (max minus left) over max, as the HUD shows it: with 10 nestlings and 7 left the
            // text reads "3/10".
            int destroyed = nestlings - s_Player.nestlings_left;
            task1Value.GetComponent<TextMeshPro>().text = "" + destroyed + "/" + nestlings;
        }

        // task2 & award        
        txt_Text txt;
        Color colorCompleted;
        Color colorUncompleted;
        Color colorFailed;
        
        if (completed)
        { 
            txt = new txt_Text();
            // Starts from the first task result entry and swaps in the level's task 2 text before
            // applying it to the title.
            s_Text.AssignText(ref txt, s_Text.result_tasks[0]);
            txt.text = s_Text.GetTask2Text().text;
            s_Text.AssignText(task2Title, txt);

            s_Text.AssignText(awardTitle, s_Text.result_award);

            // task2state 1 shows the task as not done with the first egg sprite; any other value
            // shows it as done with the second.
            if (s_Player.task2state == 1)
            {                                
                s_Text.AssignText(task2Value, s_Text.result_task_uncompleted);
                
                // The hex string is read as RRGGBBAA. If parsing fails, the text keeps its current
                // color.
                if (Color.TryParseHexString("D5D5D5FF", out colorUncompleted))
                {
                    task2Value.GetComponent<TextMeshPro>().color = colorUncompleted;
                }

                awardValueEgg.GetComponent<SpriteRenderer>().sprite = pEggs[0];                
            }
            else
            {
                s_Text.AssignText(task2Value, s_Text.result_task_completed);

                if (Color.TryParseHexString("A1FF00FF", out colorCompleted))
                {
                    task2Value.GetComponent<TextMeshPro>().color = colorCompleted;
                }

                awardValueEgg.GetComponent<SpriteRenderer>().sprite = pEggs[1];
            }
            awardValueEgg.GetComponent<Renderer>().enabled = true;
                  
        }
        else
        {
                        
            s_Text.AssignText(task2Title, s_Text.txt_Text_Empty);

            // On a failed boss level the task 1 title is cleared as well, leaving only the boss
            // result line.
            if (sLevel.mission == TMission.mission_boss_1)
            {
                s_Text.AssignText(task1Title, s_Text.txt_Text_Empty);
                s_Text.AssignText(task2Value, s_Text.result_boss_not_defeated);                
            } else
            {
                s_Text.AssignText(task2Value, s_Text.result_gameover);
            }

            s_Text.AssignText(awardTitle, s_Text.txt_Text_Empty);


            awardValueEgg.GetComponent<Renderer>().enabled = false;            

            if (Color.TryParseHexString("FF3B1DFF", out colorFailed))
            {
                task2Value.GetComponent<TextMeshPro>().color = colorFailed;
            }
        }

        // Scales the panel with the camera's orthographic size so it covers the same share of the
        // screen: size 5.4 gives scale 1 and 10.8 gives scale 2.
        float sizeCoeff = Camera.main.orthographicSize / 5.4f;
        Container.transform.localScale = new Vector3(sizeCoeff, sizeCoeff, 1f);
        
        Transform trCamera = Camera.main.transform;
        Container.transform.position = new Vector3(trCamera.position.x, trCamera.position.y, 0f);

        gameObject.SetActive(true);

        Animator myAnim = GetComponent<Animator>();
        myAnim.Play("Result_message_show_1");
        // Advancing the animator by one frame right away applies the show clip's first pose now,
        // rather than on the animator's next regular update.
        myAnim.Update(Time.deltaTime);        


        s_Common.isResultMessageNow = 1;


        // collect elements for the vertical center alignment
        s_Button sButton = button_1.GetComponent<s_Button>();
        sButton.AssignButton(s_Text.result_button_continue, gameObject);
        sButton.kind = TButtonKind.Continue;
                
        s_Button sButton_v = button_2.GetComponent<s_Button>();
        sButton_v.AssignButton(s_Text.result_button_replay, gameObject);
        sButton_v.kind = TButtonKind.Replay;

        // Blocks stack downward from y 4.1. Each title sits at the running y, and its value is
        // placed its height minus 0.1 below it. The running y then drops by that amount plus 0.85
        // (margin plus marginDouble).
        float margin = 0.25f;
        float marginDouble = 0.6f;
        float deltaPos = 0f;

        float startPosition_Y = 4.1f;
        // ForceMeshUpdate rebuilds the text mesh for the text just assigned, so bounds measures
        // the new content.
        title.GetComponent<TextMeshPro>().ForceMeshUpdate();
        deltaPos = title.GetComponent<TextMeshPro>().bounds.size.y;        
        startPosition_Y -= deltaPos + margin;
        
        
        // score
        scoreTitle.transform.localPosition = new Vector3(0f, startPosition_Y, 0f);
        TextMeshPro tmp = scoreTitle.GetComponent<TextMeshPro>();
        tmp.ForceMeshUpdate();
        // Example: a title 0.5 high leaves y at 3.35. A score title 0.6 high then puts the value
        // at local y -0.5, and the next block starts at 3.35 - 1.35 = 2.0.
        deltaPos = tmp.bounds.size.y - 0.1f;
        scoreValue.transform.localPosition = new Vector3(0f, -deltaPos, 0f);
        startPosition_Y -= deltaPos + margin + marginDouble;

        // tasks
        task1Title.transform.localPosition = new Vector3(0f, startPosition_Y, 0f);
        TextMeshPro tmp_2 = task1Title.GetComponent<TextMeshPro>();
        tmp_2.ForceMeshUpdate();
        deltaPos = tmp_2.bounds.size.y - 0.1f;
        task1Value.transform.localPosition = new Vector3(0f, -deltaPos, 0f);
        startPosition_Y -= deltaPos + margin + marginDouble;

        task2Title.transform.localPosition = new Vector3(0f, startPosition_Y, 0f);
        TextMeshPro tmp_3 = task2Title.GetComponent<TextMeshPro>();
        tmp_3.ForceMeshUpdate();
        deltaPos = tmp_3.bounds.size.y - 0.1f;
        task2Value.transform.localPosition = new Vector3(0f, -deltaPos, 0f);
        startPosition_Y -= deltaPos + margin + marginDouble;

        // award
        awardTitle.transform.localPosition = new Vector3(0f, startPosition_Y, 0f);
        TextMeshPro tmp_4 = awardTitle.GetComponent<TextMeshPro>();
        tmp_4.ForceMeshUpdate();
        // The egg sprite is placed 0.1 beyond the award title's height, whereas the text values
        // are placed 0.1 within it.
        deltaPos = tmp_4.bounds.size.y + 0.1f;
        awardValueEgg.transform.localPosition = new Vector3(0f, -deltaPos, 0f);
        startPosition_Y -= deltaPos + margin + marginDouble;
                        
        // A popup that is still showing is told to hide once the result panel is set up.
        if (s_Common.isPopupNow > 0)
        {
            s_Popup popup = GameObject.Find("Game")
                .transform.Find("GameInterface")
                .GetComponent<s_GameInterface>().popup.GetComponent<s_Popup>();
            popup.StartHideEvent(); 
        }
    }
    
    public void OpenEvent()
    {
        s_Common.isResultMessageNow = 2;                        
    }

    public void PlayStringSound()
    {
        s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_result_string);
    }

    public void PlayTaskSound()
    {
        // task2state 2 selects the first task clip; every other state selects the second.
        if (s_Player.task2state == 2)
        {            
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_result_task, s_Audio.instance.clips.clip_result_task[0]);
        }
        else {
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_result_task, s_Audio.instance.clips.clip_result_task[1]);
        }
    }

    public void PlayFinishSound()
    {
        // Completed levels use the first finish clip and failed ones the second.
        if (completed)
        {
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_finishlevel, s_Audio.instance.clips.clip_finishlevel[0]);
        }
        else
        {
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_finishlevel, s_Audio.instance.clips.clip_finishlevel[1]);
        }
    }

    public void ContinueHideEvent()
    {
    }

    public void ReplayHideEvent()
    {
    }
}
