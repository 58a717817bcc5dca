/*
 * Drives the in-game heads-up panels: two task counters, the level number and a score readout,
 * plus the menu and task buttons. InitializeGameInterface sets everything up for a new level in a
 * fixed order. It fetches the level object from the "Game" object and keeps it in sLevel, which
 * the panel updates and both task checks then read. During play, other code calls UpdatePanelTask1
 * and UpdatePanelTask2 to refresh the counters. UpdatePanelTask2 decides the second task's outcome
 * at most once and records it in s_Player.task2state. Update eases the shown score toward the
 * player's level score each frame, and CheckInputGameInterface routes taps to objects tagged
 * Button.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class s_GameInterface : MonoBehaviour {

    // Panel Task 1
    public GameObject taskPanel;
    public GameObject task1icon;
    public GameObject task1value;

    // Panel Task 2
    public GameObject task2icon;
    public GameObject task2value;
    /// <summary>
    /// Indexed by task type in InitializePanelTask2. The highest fixed index used is 21, so the
    /// array needs at least 22 sprites, and the MatchBirds and Combo entries also shift with
    /// taskAdditionalValue.
    /// </summary>
    public Sprite[] pTask2icons;


    // Panel Level
    public GameObject levelValue;

    // Panel Score
    public TextMeshPro scoreValue;

    public GameObject buttonMenu, buttonTask;
    public GameObject popupTask1text, popupTask2text;
    public GameObject popup;
    public GameObject igm;
    public GameObject dialog;

    /// <summary>
    /// Task-one icons: the hamburger for the boss mission, the nestling for every other mission.
    /// </summary>
    public Sprite pTask1nestling, pTask1humburger;

    /// <summary>
    /// Level data taken from the "Game" object's s_Game, set by InitializePanelTask1, or lazily by
    /// UpdatePanelTask2 while still null. UpdatePanelTask1, InitializePanelTask2 and both task
    /// checks read it without a null check, so they depend on one of those two having run first.
    /// </summary>
    private s_Level sLevel;

	// Use this for initialization
	void Start () {
        // Both buttons get their caption and this object through AssignButton, plus a TButtonKind
        // so each can be told apart.
        s_Button bMenu = buttonMenu.GetComponent<s_Button>();
        bMenu.AssignButton(s_Text.Panel_Menu_button, gameObject);
        bMenu.kind = TButtonKind.Menu;

        s_Button bTask = buttonTask.GetComponent<s_Button>();
        bTask.AssignButton(s_Text.Panel_Task_button, gameObject);
        bTask.kind = TButtonKind.Task;

    }
	
	// Update is called once per frame
	void Update () {
        // Counts the displayed score up toward levelScore at scoreSpeed points per second and
        // clamps at the target so it never overshoots. For example, realScore 100, levelScore 150,
        // scoreSpeed 200 and a 0.1 s frame give 120, shown as "120". The text is touched only
        // while realScore is below levelScore; a lower levelScore is not counted down.
        if (s_Player.realScore < s_Player.levelScore) {
            s_Player.realScore += Time.deltaTime * s_Player.scoreSpeed;
            if (s_Player.realScore >= s_Player.levelScore) {
                s_Player.realScore = s_Player.levelScore;
            }
            scoreValue.text = Mathf.Round(s_Player.realScore).ToString();
        }
	}

    public void InitializeGameInterface() {
        // Player level state is cleared before anything below reads it.
        s_Player.ClearPlayerLevel();

        // Task 1 must run first, because it is what sets sLevel, which InitializePanelTask2 and
        // UpdatePanelTask1 use unchecked.
        InitializePanelTask1();
        InitializePanelTask2();

        UpdatePanelTask1();
        // false selects the mid-level check rather than the end-of-level verdict.
        UpdatePanelTask2(false);

        UpdateLevelValue();

        igm.GetComponent<s_IGM>().InitializeIGM();

        InitializeDialogs();

        // The opening popup shows only when FirstDialog returns false. Passing true marks it as
        // the first popup, so hiding it later runs the tutorial check.
        if (!dialog.GetComponent<s_Dialog>().FirstDialog()) {
            popup.GetComponent<s_Popup>().StartShowEvent(true);
        }

        // Resets the score text directly, since Update rewrites it only while realScore is below
        // levelScore.
        scoreValue.text = "0";
    }

    public void UpdatePanelTask1() {
        // Boss missions show current boss health over the level's boss_health. Other missions show
        // nestlings_max minus nestlings_left over nestlings_max; for example, max 10 and left 3
        // give "7/10".
        if (sLevel.mission == TMission.mission_boss_1) {
            int iHealth = s_Player.boss_health;
            int iLevelHealth = sLevel.boss_health;

            TextMeshPro tmp;
            tmp = task1value.GetComponent<TextMeshPro>();
            tmp.text = iHealth + "/" + iLevelHealth;
        } else {
            int iNestlingsLeft = s_Player.nestlings_max - s_Player.nestlings_left;
            int iNestlingsMax = s_Player.nestlings_max;

            TextMeshPro tmp;
            tmp = task1value.GetComponent<TextMeshPro>();
            tmp.text = iNestlingsLeft + "/" + iNestlingsMax;
        }
    }

    public void UpdatePanelTask2(bool iFinish) {
        // Lazy fetch, so this can run even if InitializePanelTask1 has not.
        if (sLevel == null) {
            sLevel = GameObject.Find("Game").GetComponent<s_Game>().sLevel;
        }

        TextMeshPro tmp;
        tmp = task2value.GetComponent<TextMeshPro>();

        // Writes the counter text for the current task type. taskAdditionalValue is 1-based here,
        // so a value of 1 reads birdsMatched[0] or birdsCombos[0]. A task type without a case
        // leaves the text unchanged.
        switch (sLevel.taskIndex) {
            case TTask.Moves: {
                    tmp.text = s_Player.moves + "/" + sLevel.taskValue;
                    break;
                }
            case TTask.NoNewObjects: {
                    tmp.text = s_Player.aiMoves + "/0";
                    break;
                }
            case TTask.MatchBirds: {
                    tmp.text = s_Player.birdsMatched[sLevel.taskAdditionalValue-1] + "/" + sLevel.taskValue;
                    break;
                }
            case TTask.Walls: {
                    tmp.text = sLevel.GetWallsCount(3).ToString();
                    break;
                }
            case TTask.BoundedBirds: {
                    tmp.text = sLevel.GetBoundedBirdsCount().ToString();
                    break;
                }
            case TTask.Cats: {
                    tmp.text = s_Player.catsWereKilled + "/" + sLevel.taskValue;
                    break;
                }
            case TTask.NoBonuses: {
                    tmp.text = s_Player.bonusesUsed + "/0";
                    break;
                }
            case TTask.Score: {
                    tmp.text = s_Player.levelScore.ToString();
                    break;
                }
            case TTask.ClearField: {
                    tmp.text = sLevel.GetLevelCleanness() + "%";
                    break;
                }
            case TTask.Combo: {
                    tmp.text = s_Player.birdsCombos[sLevel.taskAdditionalValue-1] + "/" + sLevel.taskValue;
                    break;
                }
            case TTask.Crows: {
                    tmp.text = sLevel.GetCrowsCount().ToString();
                    break;
                }
        }

        // The verdict is taken only while task2state is 0, so once it becomes 1 or 2 it sticks and
        // the animation and sound play a single time. iFinish picks the end-of-level check, which
        // gives a verdict for every listed task type. The mid-level check may leave it at 0.
        if (s_Player.task2state == 0) {
            if (!iFinish) {
                s_Player.task2state = checkForTask2();
            } else {
                s_Player.task2state = checkForTask2Finish();
            }
            // A state of 1 plays the uncompleted animation with the first task-panel clip, and 2
            // plays the completed one with the second clip; 0 does nothing.
            switch (s_Player.task2state) {
                case 1: {
                        taskPanel.GetComponent<Animator>().Play("panel_task_uncompleted");
                        s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_task_panel, s_Audio.instance.clips.clip_task_panel[0]);
                        break;
                    }
                case 2: {
                        taskPanel.GetComponent<Animator>().Play("panel_task_completed");
                        s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_task_panel, s_Audio.instance.clips.clip_task_panel[1]);
                        break;
                    }
            }
        }
    }

    public void InitializePanelTask1() {

        // Always refetches sLevel, so a new level replaces any level cached earlier.
        sLevel = GameObject.Find("Game").GetComponent<s_Game>().sLevel;

        // Icon and popup text follow the same boss/other split as UpdatePanelTask1.
        if (sLevel.mission == TMission.mission_boss_1) {
            task1icon.GetComponent<SpriteRenderer>().sprite = pTask1humburger;
            s_Text.AssignText(popupTask1text, s_Text.Popap_Boss_1);
        } else {
            task1icon.GetComponent<SpriteRenderer>().sprite = pTask1nestling;
            txt_Text ttask1 = s_Text.GetTask1Text();
            s_Text.AssignText(popupTask1text, ttask1);
        }
    }

    public void InitializePanelTask2() {

        txt_Text ttask2 = s_Text.GetTask2Text();
        s_Text.AssignText(popupTask2text, ttask2);

        // Picks the icon by task type. MatchBirds and Combo add the 1-based taskAdditionalValue to
        // a base; for example, a value of 1 gives sprite 3 for MatchBirds and sprite 15 for Combo.
        switch (sLevel.taskIndex) {
            case TTask.Moves: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[1];
                    break;
                }
            case TTask.NoNewObjects: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[2];
                    break;
                }
            case TTask.MatchBirds: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[2 + sLevel.taskAdditionalValue];
                    break;
                }
            case TTask.Walls: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[9];
                    break;
                }
            case TTask.BoundedBirds: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[10];
                    break;
                }
            case TTask.Cats: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[11];
                    break;
                }
            case TTask.NoBonuses: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[12];
                    break;
                }
            case TTask.Score: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[13];
                    break;
                }
            case TTask.ClearField: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[14];
                    break;
                }
            case TTask.Combo: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[14+sLevel.taskAdditionalValue];
                    break;
                }
            case TTask.Crows: {
                    task2icon.GetComponent<SpriteRenderer>().sprite = pTask2icons[21];
                    break;
                }
        }

        // Puts the task panel back into its stop animation before any verdict animation is played.
        taskPanel.GetComponent<Animator>().Play("panel_task_stop");
    }

    public void InitializeDialogs() {
        s_Dialog sd = dialog.GetComponent<s_Dialog>();
        // Dialogs are indexed by the 1-based level, so level 1 uses dialogs[0].
        sd.dialogsData = s_Text.dialogs[s_Player.level - 1];

    }

    public void UpdateLevelValue() {
        TextMeshPro tmp = levelValue.GetComponent<TextMeshPro>();
        tmp.text = s_Player.level.ToString();
    }

    public bool CheckInputGameInterface() {

        // Only the frame in which the button goes down counts. RaycastAll with a zero direction
        // acts as a point test at the tapped world position and returns every 2D collider there.
        if (Input.GetButtonDown("Fire1")) {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)pos, Vector2.zero);

            // The first hit tagged Button, in the returned order, gets ClickAction. The method
            // then returns true so the caller can treat the tap as used; later hits are ignored.
            foreach (RaycastHit2D hit in hits) {
                // tap on the control
                if ((hit.transform != null) && hit.collider.gameObject.tag == "Button") {
                    hit.collider.gameObject.GetComponent<s_Button>().ClickAction();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Mid-level check that returns 1 or 2 only once the outcome is settled, otherwise 0. Moves,
    /// NoNewObjects, NoBonuses and MatchBirds can only yield 1; for example, Moves with taskValue
    /// 20 yields 1 at 21 moves. Walls, BoundedBirds, Cats, Score, ClearField, Combo and Crows can
    /// only yield 2, once their condition holds.
    /// </summary>
    public int checkForTask2() {

        int taskState = 0;

        switch (sLevel.taskIndex) {
            case TTask.Moves: {
                    if (s_Player.moves > sLevel.taskValue) {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.NoNewObjects: {
                    if (s_Player.aiMoves > 0) {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.MatchBirds: {
                    if (s_Player.birdsMatched[sLevel.taskAdditionalValue - 1] >= sLevel.taskValue) {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.Walls: {
                    if (sLevel.GetWallsCount(3) <= 0) {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.BoundedBirds: {
                    if (sLevel.GetBoundedBirdsCount() <= 0) {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.Cats: {
                    if (s_Player.catsWereKilled >= sLevel.taskValue) {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.NoBonuses: {
                    if (s_Player.bonusesUsed > 0) {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.Score: {
                    if (s_Player.levelScore >= sLevel.taskValue) {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.ClearField: {
                    if (sLevel.GetLevelCleanness() >= sLevel.taskValue) {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.Combo: {
                    if (s_Player.birdsCombos[sLevel.taskAdditionalValue-1] >= sLevel.taskValue) {
                        taskState = 2;
                    }
                    break;
            }
            case TTask.Crows: {
                    if (sLevel.GetCrowsCount() <= 0) {
                        taskState = 2;
                    }
                    break;
                }
        }

        return taskState;
    }

    /// <summary>
    /// End-of-level check in which every listed task type yields 1 or 2. It uses the same tests as
    /// checkForTask2 and turns the undecided case into the other verdict; for example, Moves with
    /// taskValue 20 and 18 moves used gives 2. A task type without a case still returns 0.
    /// </summary>
    public int checkForTask2Finish() {

        int taskState = 0;

        switch (sLevel.taskIndex) {
            case TTask.Moves: {
                    if (s_Player.moves > sLevel.taskValue) {
                        taskState = 1;
                    } else {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.NoNewObjects: {
                    if (s_Player.aiMoves > 0) {
                        taskState = 1;
                    } else {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.MatchBirds: {
                    if (s_Player.birdsMatched[sLevel.taskAdditionalValue-1] >= sLevel.taskValue) {
                        taskState = 1;
                    } else {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.Walls: {
                    if (sLevel.GetWallsCount(3) <= 0) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.BoundedBirds: {
                    if (sLevel.GetBoundedBirdsCount() <= 0) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.Cats: {
                    if (s_Player.catsWereKilled >= sLevel.taskValue) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.NoBonuses: {
                    if (s_Player.bonusesUsed > 0) {
                        taskState = 1;
                    } else {
                        taskState = 2;
                    }
                    break;
                }
            case TTask.Score: {
                    if (s_Player.levelScore >= sLevel.taskValue) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.ClearField: {
                    if (sLevel.GetLevelCleanness() >= sLevel.taskValue) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
            case TTask.Combo: {
                    if (s_Player.birdsCombos[sLevel.taskAdditionalValue-1] >= sLevel.taskValue) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
            }
            case TTask.Crows: {
                    if (sLevel.GetCrowsCount() <= 0) {
                        taskState = 2;
                    } else {
                        taskState = 1;
                    }
                    break;
                }
        }

        return taskState;
    }
    
}
