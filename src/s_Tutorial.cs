/*
 * Runs a step-by-step tutorial as static state shared by the whole game. Check picks a tutorial
 * from the current scene and level. Tutorial spawns the panel, arrows and pulsing board cells for
 * one (index, stage) pair. Other code calls CheckForTutorialAction to ask whether a player action
 * may go ahead; correct taps advance the stage through ContinueTutorial, and FinishTutorial resets
 * everything. isTutorialNow moves from 0 (idle) to 1 (panel spawned), 2 (OpenEvent has run, input
 * accepted) and 3 (blocked until a MovePathEnd action), while each spawned instance's Update
 * pulses the colors of the cells in blinkLinks.
 */
using UnityEngine;
using TMPro;

public class s_Tutorial : MonoBehaviour
{
    /// <summary>
    /// Which tutorial is running; together with stage it selects the text entry in s_Text.tutorials
    /// and the branch in both big switches.
    /// </summary>
    public static TTutorial index;
    /// <summary>
    /// Zero-based step within the current tutorial; ContinueTutorial increments it and
    /// FinishTutorial resets it to 0.
    /// </summary>
    public static int stage;
    /// <summary>
    /// Sprite renderers of the board cells that pulse for the current stage; an empty array turns
    /// pulsing off in UpdateBlinkObjects.
    /// </summary>
    public static SpriteRenderer[] blinkLinks;
    /// <summary>
    /// Current pulse value, used directly as the varying color channels; CreateBlinkLink starts it
    /// at 1 (white).
    /// </summary>
    static float blinkCounter = 0;
    /// <summary>
    /// Rate per second of blinkCounter; its sign flips at each end of the pulse, so it also stores
    /// the direction.
    /// </summary>
    static float blinkSpeed = 2.5f;
    /// <summary>
    /// Lower turning point of the pulse; 0 gives a full swing to pure green or red, 0.5 a softer
    /// one.
    /// </summary>
    static float blinkMin = 0;
    static TBlinkColor blinkColor;

    /// <summary>
    /// Child holding the panel SpriteRenderer whose sprite, sorting order and position come from
    /// the text entry.
    /// </summary>
    public GameObject panel;
    public GameObject textObj;

    /// <summary>
    /// Panel sprites picked by the text entry's template number, which is 1-based (template 1 uses
    /// element 0).
    /// </summary>
    public Sprite[] pPanels;
    /// <summary>
    /// Arrow prefabs indexed by the kind argument of CreateArrow; the stage setups use kinds 0 to
    /// 3.
    /// </summary>
    public GameObject[] pArrows;

    /// <summary>
    /// Level component found under Game/Location/Level; it stays null outside the game scene, so
    /// blink setup and clearing then do nothing.
    /// </summary>
    public static s_Level sLevel;

    /// <summary>
    /// Tutorial mode: 0 none, 1 panel shown but input not yet enabled, 2 input enabled, 3 waiting
    /// for a MovePathEnd action before the next panel.
    /// </summary>
    public static int isTutorialNow = 0;
    /// <summary>
    /// Starts a tutorial only when tutorials are enabled for the player and none is running, so
    /// repeated calls while one is shown have no effect.
    /// </summary>
    public static void Check()
    {
        if (s_Player.tutorial && isTutorialNow == 0)
        {
            // In the game scene the level number alone picks the tutorial; levels without a case
            // get none.
            if (s_Player.scene == TScene.game)
            {
                switch (s_Player.level) {
                case 1:
                    Tutorial(TTutorial.Match, 0);
                    break;
                case 2:
                    Tutorial(TTutorial.MatchCat2, 0);
                    break;
                case 4:
                    Tutorial(TTutorial.Chains, 0);
                    break;
                case 6:
                    Tutorial(TTutorial.Chests2and3, 0);
                    break;
                case 7:
                    Tutorial(TTutorial.WallsAndBomba, 0);
                    break;
                case 9:
                    Tutorial(TTutorial.MatchCat3, 0);
                    break;
                case 24:
                    Tutorial(TTutorial.Boss, 0);
                    break;
                case 32:
                    Tutorial(TTutorial.Crows, 0);
                    break;
                case 37:
                    Tutorial(TTutorial.Gates, 0);
                    break;    
                } 
            }
            else if (s_Player.scene == TScene.map && s_Player.levels[0] == 0)
            {
                // On the map the tutorial shows only while the first entry of s_Player.levels is
                // 0.
                Tutorial(TTutorial.Map, 0);
            }
        }
    }
    /// <summary>
    /// Shows the panel for one (tutorial, stage) pair and sets up its arrows and pulsing cells.
    /// Stages without a case below, such as Match stages 0, 3 and 6 or any Crows stage, show only
    /// the text panel.
    /// </summary>
    static void Tutorial(TTutorial iIndex, int iStage)
    {
        index = iIndex;
        stage = iStage;

        // Spawning comes first because the arrows created below are parented to the returned
        // instance. It also sets isTutorialNow to 1, which blocks input until OpenEvent runs.
        s_Tutorial T = CreateTutorialObject(s_Text.tutorials[(int)index][stage]);
        // The level lookup has to happen before CreateBlinkLink, which reads cells from
        // sLevel.Map.
        TryToFindSLevel();
        // Earlier pulses are cleared and every cell is reset to white, so a stage with no blink
        // setup leaves the board plain.
        ClearBlinkLink();
        ClearAllBlinkedObjects();

        switch (index)
        {
            case TTutorial.Map:
                switch (stage)
                {
                    case 0:
                        // Arguments after the instance are arrow kind, sorting order, local
                        // position relative to the panel, and rotation in degrees about Z.
                        CreateArrow(T,    0, 8050, new Vector2(-1.75f, 3.14f), 40);
                        break;
                    case 1:
                        CreateArrow(T,    0, 8050, new Vector2(-2.8f, 2f), 0);
                        break;
                }
                break;
            case TTutorial.Match:
                switch (stage)
                {
                    case 1:
                        // The one-argument overload gives a green pulse from white to full green;
                        // the coordinates match the cell that CheckForTutorialAction expects at
                        // this stage.
                        CreateBlinkLink(new TPoint[] { F.Point(8, 3) });
                        CreateArrow(T,    0, 6050, new Vector2(-0.31f, 1.08f), 0);
                        break;
                    case 2:
                        CreateBlinkLink(new TPoint[] { F.Point(6, 3) });
                        CreateArrow(T,    0, 6050, new Vector2(-1.16f, 1.08f), 30);
                        break;
                    case 4:
                        CreateBlinkLink(new TPoint[] { F.Point(7, 5) });
                        CreateArrow(T,    2, 6050, new Vector2(-1.05f, 2.05f), 0);
                        break;
                    case 5:
                        CreateBlinkLink(new TPoint[] { F.Point(4, 4) });
                        CreateArrow(T,    3, 6050, new Vector2(-1.95f, 2.03f), 40);
                        break;
                    case 7:
                        CreateArrow(T,    2, 9050, new Vector2(2.95f, -3.55f), 25);
                        break;
                }
                break;
            case TTutorial.MatchCat2:
                switch (stage)
                {
                    case 0:
                        // Several cells can pulse at once; each gets its own arrow below.
                        CreateBlinkLink(new TPoint[] { F.Point(15, 3), F.Point(4, 2), F.Point(1, 7) });
                        CreateArrow(T,    2, 6050, new Vector2(-3.07f, 4.15f), 0);
                        CreateArrow(T,    2, 6050, new Vector2(4.47f, 3.1f), 0);
                        CreateArrow(T,    2, 6050, new Vector2(-5.01f, -0.12f), 0);
                        break;
                    case 1:
                        CreateBlinkLink(new TPoint[] { F.Point(12, 5) });
                        CreateArrow(T,    0, 6050, new Vector2(1.69f, -0.62f), 320);
                        break;
                    case 2:
                        CreateBlinkLink(new TPoint[] { F.Point(14, 3), F.Point(15, 4) });
                        CreateArrow(T,    1, 6050, new Vector2(2.83f, 2.34f), 325);
                        break;
                }
                break;
            case TTutorial.Chains:
                switch (stage)
                {
                    case 1:
                        // Red pulse with a minimum of 0.5 and speed 1.25: red channel fixed at 1,
                        // green and blue swing between 1 and 0.5, one way taking 0.4 seconds.
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(10, 5) });
                        CreateArrow(T,    0, 6050, new Vector2(2.02f, -0.99f), 0);
                        break;
                    case 2:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(11, 4), F.Point(13, 4), F.Point(12, 5) });
                        CreateArrow(T,    1, 6050, new Vector2(1.69f, 2.11f), 320);
                        break;
                }
                break;
            case TTutorial.Chests2and3:
                switch (stage)
                {
                    case 0:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(7, 5) });
                        CreateArrow(T,    2, 6050, new Vector2(-1.49f, 1.56f), 40);
                        break;
                }
                break;
            case TTutorial.WallsAndBomba:
                switch (stage)
                {
                    case 1:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(11, 1) });
                        CreateArrow(T,    0, 6050, new Vector2(2.51f, 2.35f), 345);
                        break;
                    case 2:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(5, 2) });
                        CreateArrow(T,    3, 6050, new Vector2(-0.97f, 1.9f), 320);
                        break;
                }
                break;
            case TTutorial.MatchCat3:
                switch (stage)
                {
                    case 0:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(4, 2) });
                        CreateArrow(T,    0, 6050, new Vector2(-2.89f, 1.59f), 0);
                        break;
                    case 1:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(8, 2) });
                        CreateArrow(T,    0, 6050, new Vector2(-.52f, 1.73f), 320);
                        break;
                    case 2:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(5, 2), F.Point(4, 3) });
                        CreateArrow(T,    0, 6050, new Vector2(-1.39f, 1.84f), 35);
                        break;
                }
                break;
            case TTutorial.Boss:
                switch (stage)
                {
                    case 0:
                        // Red pulse with full depth (down to 0) at speed 2.5, the same timing as
                        // the green default.
                        CreateBlinkLink(TBlinkColor.Red, 0f, 2.5f, new TPoint[] { F.Point(14, 3), F.Point(15, 3) });
                        CreateArrow(T,    0, 6050, new Vector2(3.46f, 1.88f), 330);
                        break;
                    case 1:
                        CreateBlinkLink(TBlinkColor.Red, .5f, 1.25f, new TPoint[] { F.Point(9, 6) });
                        CreateArrow(T,    2, 6050, new Vector2(-.54f, 1.4f), 35);
                        break;
                    case 2:
                        CreateBlinkLink(TBlinkColor.Red, 0f, 2.5f, new TPoint[] { F.Point(14, 3), F.Point(15, 3) });
                        CreateArrow(T,    2, 6050, new Vector2(2.85f, 3.47f), 60);
                        CreateArrow(T,    2, 6050, new Vector2(5.61f, 3.47f), 300);
                        break;
                }
                break;
            case TTutorial.Gates:
                switch (stage)
                {
                    case 0:
                        // Four cells two rows apart in column 2, each marked by its own arrow
                        // below.
                        CreateBlinkLink(TBlinkColor.Red, 0f, 2.5f, new TPoint[] { F.Point(2, 2), F.Point(2, 4), F.Point(2, 6), F.Point(2, 8) });
                        CreateArrow(T,    3, 6050, new Vector2(-3.31f, 3.4f), 25);
                        CreateArrow(T,    3, 6050, new Vector2(-3.31f, 1.75f), 25);
                        CreateArrow(T,    3, 6050, new Vector2(-3.31f, .1f), 25);
                        CreateArrow(T,    3, 6050, new Vector2(-3.31f, -1.55f), 25);
                        break;
                }
                break;

        }
    }
    /// <summary>
    /// Finds the panel by the name CreateTutorialObject gives it. Pulses are cleared only when such
    /// an object exists.
    /// </summary>
    static void DestroyTutorialObj()
    {
        GameObject tutorialObj = GameObject.Find("Tutorial");
        if (tutorialObj != null)
        {
            // Arrows are children of the panel, so they go with it.
            Destroy(tutorialObj);
            ClearBlinkLink();
            ClearAllBlinkedObjects();
        }
    }
    /// <summary>
    /// Spawns the tutorial prefab held by the s_Common component on the object named Common, then
    /// styles its panel and text from one text entry.
    /// </summary>
    static s_Tutorial CreateTutorialObject(txt_Tutorial iTextData)
    {
        // Blocks actions until the spawned object's OpenEvent moves the mode to 2.
        isTutorialNow = 1;
        s_Common sCommon = GameObject.Find("Common").gameObject.GetComponent<s_Common>();
        // The name set next is what DestroyTutorialObj searches for.
        GameObject T = Instantiate(sCommon.pTutorial, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        T.name = "Tutorial";
        T.transform.localPosition = new Vector3(0, 0, 0);
        s_Tutorial sT = T.GetComponent<s_Tutorial>();
        SpriteRenderer pan = sT.panel.GetComponent<SpriteRenderer>();
        // Template is 1-based here, so template 0 would index outside pPanels.
        pan.sprite = sT.pPanels[iTextData.template - 1];
        pan.sortingOrder = iTextData.z;
        sT.panel.transform.localPosition = new Vector3(iTextData.pos.x, iTextData.pos.y, 0);
        AssignText(sT.textObj, iTextData);
        // Text sorts one step above its panel (z + 1) so it draws on top.
        sT.textObj.GetComponent<TextMeshPro>().sortingOrder = iTextData.z + 1;

        return sT;
    }
    /// <summary>
    /// Spawns arrow prefab iKind as a child of the panel, so DestroyTutorialObj removes it too.
    /// Position and rotation are local to the panel.
    /// </summary>
    static void CreateArrow(s_Tutorial iTut, int iKind, int iZ, Vector2 iPos, float rotZ)
    {
        GameObject Arrows = Instantiate(iTut.pArrows[iKind], new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Transform _Arrows = Arrows.transform;
        _Arrows.parent = iTut.gameObject.transform;
        _Arrows.localPosition = iPos;
        _Arrows.localRotation = Quaternion.Euler(0, 0, rotZ);
        // The sorting order goes on the prefab's child named Arrow, which must carry the
        // SpriteRenderer.
        _Arrows.Find("Arrow").GetComponent<SpriteRenderer>().sortingOrder = iZ;
        Arrows.name = "Arrow";
    }
    /// <summary>
    /// Default pulse: green, minimum 0, speed 2.5.
    /// </summary>
    static void CreateBlinkLink(TPoint[] values)
    {
        CreateBlinkLink(TBlinkColor.Green, 0f, 2.5f, values);
    }
    /// <summary>
    /// Sets which cells pulse and how. With an empty list or no sLevel, blinkLinks keeps its
    /// previous contents, which Tutorial has just emptied, so no cell pulses.
    /// </summary>
    static void CreateBlinkLink(TBlinkColor iCol, float iMin, float iSpeed, TPoint[] values)
    {
        int _x = values.Length;
        // Cells are read as sLevel.Map[x, y], so every point must lie inside the level grid.
        if (_x > 0)
        {
            if (sLevel != null)
            {
                blinkLinks = new SpriteRenderer[_x];
                for (int _i = 0; _i < _x; _i++)
                {
                    blinkLinks[_i] = sLevel.Map[values[_i].X, values[_i].Y].GetComponent<SpriteRenderer>();
                }
            }
        }
        // Style settings are stored even when no cells were found.
        blinkColor = iCol;
        blinkMin = iMin;
        blinkSpeed = iSpeed;
        // Starting at 1 means the cell begins white and dims first, because the first update
        // pushes the counter past 1 and flips the direction.
        blinkCounter = 1;
    }
    /// <summary>
    /// An empty array rather than null keeps blinkLinks.Length in UpdateBlinkObjects valid.
    /// </summary>
    static void ClearBlinkLink()
    {
        blinkLinks = new SpriteRenderer[0];
    }
    /// <summary>
    /// Leaves sLevel unchanged when no object named Game exists, for example on the map.
    /// </summary>
    static void TryToFindSLevel()
    {
        GameObject G = GameObject.Find("Game");
        if (G != null)
        {
            // Assumes the Location/Level path exists under Game with an s_Level component on it.
            sLevel = G.transform.Find("Location").transform.Find("Level").GetComponent<s_Level>();
        }
    }
    /// <summary>
    /// Copies text, size, spacing, alignment and wrapping onto the TextMeshPro component. The
    /// offset is added to the prefab's local position rather than replacing it.
    /// </summary>
    static void AssignText(GameObject iObject, txt_Tutorial iText)
    {
        TextMeshPro T = iObject.GetComponent<TextMeshPro>();
        T.text = iText.text;
        T.fontSize = iText.fontSize;
        T.characterSpacing = iText.spacing;
        T.lineSpacing = iText.leading;
        T.alignment = s_Text.Aligment(iText.alignmentX, iText.alignmentY);
        T.enableWordWrapping = iText.wordWrap;
        Transform _t = T.transform;
        _t.localPosition += new Vector3(iText.offSet.x, iText.offSet.y, 0);
    }
    //
    // INTERFACE 
    //
    public static bool CheckForTutorialAction(TTutorialAction iAction)
    {
        // The shorter overloads pass 0 for both coordinates and an empty button name, so checks
        // that compare them treat the action as tapping cell (0, 0) or an unnamed button.
        return CheckForTutorialAction(iAction, 0, 0, string.Empty);
    }
    public static bool CheckForTutorialAction(TTutorialAction iAction, int a)
    {
        return CheckForTutorialAction(iAction, a, 0, string.Empty);
    }
    public static bool CheckForTutorialAction(TTutorialAction iAction, int a, int b)
    {
        return CheckForTutorialAction(iAction, a, b, string.Empty);
    }
    /// <summary>
    /// Returns whether the action may proceed. a and b are the tapped cell's coordinates (or the
    /// nest id in a), and s1 is a button name. Matching actions also advance or finish the tutorial
    /// as a side effect.
    /// </summary>
    public static bool CheckForTutorialAction(TTutorialAction iAction, int a, int b, string s1)
    {
        // The default is true, so with no tutorial running (mode 0) every action is allowed.
        bool _returnValue = true;
        // Modes 2 and 3 both go through the stage switch; the stages with a pending move test for
        // mode 3 themselves.
        if (isTutorialNow >= 2)
        {
            switch (index)
            {
                case TTutorial.Map: // At this stage - map's nest with id 0
                    switch (stage)
                    {
                        case 0:
                            if (iAction == TTutorialAction.MapNestTap)
                            {
                                // Example: tapping nest 0 goes to stage 1 and shows its panel;
                                // tapping nest 3 is refused; actions that are not nest taps pass
                                // through.
                                if (a == 0)
                                {
                                    ContinueTutorial(true);
                                    _returnValue = true;
                                }
                                else
                                {
                                    _returnValue = false;
                                }
                            }
                            break;
                        case 1:
                            // Closing the level panel returns to stage 0, so the player is pointed
                            // at the nest again.
                            if (iAction == TTutorialAction.MapCloseLevelPanel)
                            {
                                // The panel is destroyed before respawning, so the new one is
                                // found by name next time.
                                DestroyTutorialObj();
                                Tutorial(index, 0);
                            }
                            else if (iAction == TTutorialAction.ButtonTap && s1 == "Map" && a == 1)
                            {
                                // Tapping the Map button with a equal to 1 ends the map tutorial.
                                FinishTutorial();
                            }
                            break;
                    }
                    break;
                case TTutorial.Match:
                    switch (stage)
                    {
                        case 0:
                            // Stage 0 is a text-only page: any level tap that the mouse block does
                            // not stop moves on, and nothing is refused.
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            // The first cell of a pair advances with a new panel; any other cell
                            // tap is refused.
                            _returnValue = CheckForLevelTap(iAction, a, b, 8, 3, true);
                            break;
                        case 2:
                            // The second cell advances without showing a panel (showNew false), so
                            // the next panel can wait until the move finishes.
                            _returnValue = CheckForLevelTap(iAction, a, b, 6, 3, false);
                            // Mode 3 refuses further input until MovePathEnd arrives in the
                            // stage-3 branch.
                            if (_returnValue) { isTutorialNow = 3; }
                            break;
                        case 3:
                            // Once the move ends, the panel for the already incremented stage is
                            // shown; Tutorial sets the mode back to 1 and then OpenEvent sets it
                            // to 2.
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForContinue(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                // While the move is still in progress, every other action is
                                // refused.
                                _returnValue = false;
                            }
                            break;
                        case 4:
                            _returnValue = CheckForLevelTap(iAction, a, b, 7, 5, true);
                            break;
                        case 5:
                            _returnValue = CheckForLevelTap(iAction, a, b, 4, 4, false);
                            if (_returnValue) { isTutorialNow = 3; }
                            break;
                        case 6:
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForContinue(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                _returnValue = false;
                            }
                            break;
                        case 7:
                            // The last page closes only when the mouse is not blocked; a level tap
                            // or a button tap then finishes the tutorial.
                            if (s_Common.CheckMouseBlock() == 0)
                            {
                                if (iAction == TTutorialAction.LevelTap || iAction == TTutorialAction.ButtonTap)
                                {
                                    FinishTutorial();
                                    _returnValue = true;
                                }
                            }
                            break;
                    }
                    break;
                case TTutorial.MatchCat2:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            _returnValue = CheckForLevelTap(iAction, a, b, 12, 5, true);
                            break;
                        case 2:
                            if (iAction == TTutorialAction.LevelTap)
                            {
                                // Either of the two cells counts as the second tap; the follow-up
                                // is the same as stage 2 of Match.
                                if ((a == 14 && b == 3) || (a == 15 && b == 4))
                                {
                                    ContinueTutorial(false);
                                    isTutorialNow = 3;
                                    _returnValue = true;
                                }
                                else
                                {
                                    _returnValue = false;
                                }
                            }
                            break;
                        case 3:
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForFinish(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                _returnValue = false;
                            }
                            break;
                    }
                    break;
                case TTutorial.Chains:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            _returnValue = CheckForLevelTap(iAction, a, b, 10, 5, true);
                            break;
                        case 2:
                            if (iAction == TTutorialAction.LevelTap)
                            {
                                if ((a == 11 && b == 4) || (a == 13 && b == 4) || (a == 12 && b == 5))
                                {
                                    ContinueTutorial(false);
                                    isTutorialNow = 3;
                                    _returnValue = true;
                                }
                                else
                                {
                                    _returnValue = false;
                                }
                            }
                            break;
                        case 3:
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForFinish(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                _returnValue = false;
                            }
                            break;
                    }
                    break;
                case TTutorial.Chests2and3:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForFinish(iAction);
                            break;
                    }
                    break;
                case TTutorial.WallsAndBomba:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            _returnValue = CheckForLevelTap(iAction, a, b, 11, 1, true);
                            break;
                        case 2:
                            _returnValue = CheckForLevelTap(iAction, a, b, 5, 2, false);
                            if (_returnValue) { isTutorialNow = 3; }
                            break;
                        case 3:
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForFinish(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                _returnValue = false;
                            }
                            break;
                    }
                    break;
                case TTutorial.MatchCat3:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            _returnValue = CheckForLevelTap(iAction, a, b, 8, 2, true);
                            break;
                        case 2:
                            if (iAction == TTutorialAction.LevelTap)
                            {
                                // The last tap ends this tutorial at once; there is no wait for
                                // the move.
                                if ((a == 5 && b == 2) || (a == 4 && b == 3))
                                {
                                    _returnValue = true;
                                    FinishTutorial();
                                }
                                else
                                {
                                    _returnValue = false;
                                }
                            }
                            break;
                    }
                    break;
                case TTutorial.Boss:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForContinue(iAction);
                            break;
                        case 1:
                            _returnValue = CheckForLevelTap(iAction, a, b, 9, 6, true);
                            break;
                        case 2:
                            if (iAction == TTutorialAction.LevelTap)
                            {
                                // Both cells (14, 3) and (15, 3) are accepted, matching the two
                                // cells that pulse at stage 0.
                                if (a == 14 || a == 15)
                                {
                                    if (b == 3)
                                    {
                                        ContinueTutorial(false);
                                        isTutorialNow = 3;
                                        _returnValue = true;
                                    }
                                    else
                                    {
                                        _returnValue = false;
                                    }
                                }
                                else
                                {
                                    _returnValue = false;
                                }
                            }
                            break;
                        case 3:
                            if (iAction == TTutorialAction.MovePathEnd)
                            {
                                Tutorial(index, stage);
                            }
                            else if (isTutorialNow == 2)
                            {
                                _returnValue = CheckForFinish(iAction);
                            }
                            else if (isTutorialNow == 3)
                            {
                                _returnValue = false;
                            }
                            break;
                    }
                    break;
                case TTutorial.Crows:
                    switch (stage)
                    {
                        case 0:
                            // Single-page tutorial with no arrows or pulses: the first level tap
                            // that is not mouse-blocked closes it.
                            _returnValue = CheckForFinish(iAction);
                            break;
                    }
                    break;
                case TTutorial.Gates:
                    switch (stage)
                    {
                        case 0:
                            _returnValue = CheckForFinish(iAction);
                            break;
                    }
                    break;
            }
        }
        else if (isTutorialNow == 1)
        {
            // The panel exists but OpenEvent has not run yet, so every action is refused.
            _returnValue = false;
        }

        // While help, options, a message or another overlay flagged in s_Common is open, every
        // action is allowed, overriding any refusal above.
        if (s_Common.isHelpNow >= 1 || s_Common.isOptionsNow >= 1 || s_Common.isMessageNow >= 1 || s_Common.isIgmNow >= 1)
        {
            _returnValue = true;
        }

        return _returnValue;
    }

    /// <summary>
    /// Advances one stage and removes the current panel. With showNew false no panel is shown until
    /// something calls Tutorial for the new stage.
    /// </summary>
    static void ContinueTutorial(bool showNew)
    {
        stage++;
        DestroyTutorialObj();
        // Tutorial reads s_Text.tutorials at the new stage, so every stage reached with showNew
        // true needs a text entry.
        if (showNew) { Tutorial(index, stage); }
    }
    /// <summary>
    /// Advances on a level tap unless s_Common.CheckMouseBlock reports a block, and never refuses
    /// the action.
    /// </summary>
    static bool CheckForContinue(TTutorialAction iAction)
    {
        if (iAction == TTutorialAction.LevelTap)
        {
            if (s_Common.CheckMouseBlock() == 0)
            {
                ContinueTutorial(true);
            }
        }
        // Always returns true, so text-only pages let the tap through to the game.
        return true;
    }
    /// <summary>
    /// Same as CheckForContinue, but ends the tutorial instead of advancing it.
    /// </summary>
    static bool CheckForFinish(TTutorialAction iAction)
    {
        if (iAction == TTutorialAction.LevelTap)
        {
            if (s_Common.CheckMouseBlock() == 0)
            {
                FinishTutorial();
            }
        }
        return true;
    }
    /// <summary>
    /// Advances when a level tap hits exactly (a2, b2) and refuses level taps on other cells. Other
    /// action types get true without advancing.
    /// </summary>
    static bool CheckForLevelTap(TTutorialAction iAction, int a1, int b1, int a2, int b2, bool showNew)
    {
        bool _returnValue = true;
        if (iAction == TTutorialAction.LevelTap)
        {
            if (a1 == a2 && b1 == b2)
            {
                ContinueTutorial(showNew);
                _returnValue = true;
            }
            else
            {
                _returnValue = false;
            }
        }
        return _returnValue;
    }
    /// <summary>
    /// Moves the pulse one frame and paints every linked cell with it; with an empty list nothing
    /// changes.
    /// </summary>
    public static void UpdateBlinkObjects()
    {
        int _x = blinkLinks.Length;
        if (_x > 0)
        {
            // Scaling by frame time makes the pulse speed independent of frame rate.
            blinkCounter += Time.deltaTime * blinkSpeed;
            // The direction flips after the counter passes an end, so it can overshoot by one
            // frame's step. Example: speed 2.5 and minimum 0 give about 0.4 seconds per direction.
            if ((blinkSpeed > 0 && blinkCounter >= 1) || (blinkSpeed < 0 && blinkCounter <= blinkMin)) { blinkSpeed *= -1; }
            for (int _i = 0; _i < _x; _i++)
            {
                switch (blinkColor)
                {
                    case TBlinkColor.Green:
                        // Green keeps its own channel and alpha at 1: a counter of 1 gives white,
                        // 0 gives pure green.
                        blinkLinks[_i].color = new Color(blinkCounter, 1, blinkCounter, 1);
                        break;
                    case TBlinkColor.Red:
                        // Red keeps its own channel at 1 and fades green and blue together.
                        blinkLinks[_i].color = new Color(1, blinkCounter, blinkCounter, 1);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Resets active cells to white, skipping the outer ring of the grid (index 0 and width-1 or
    /// height-1) and inactive cells.
    /// </summary>
    public static void ClearAllBlinkedObjects()
    {
        if (sLevel != null)
        {
            for (int _i = 1; _i < sLevel.levelwidth - 1; _i++)
            {
                for (int _j = 1; _j < sLevel.levelheight - 1; _j++)
                {
                    // Inactive cells are not touched.
                    if (sLevel.Map[_i, _j].activeSelf)
                    {
                        sLevel.Map[_i, _j].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                    }
                }   
            }
        }
    }
    /// <summary>
    /// Called from inside CheckForTutorialAction and also available to other code; it ends whatever
    /// tutorial is running.
    /// </summary>
    public static void FinishTutorial()
    {
        stage = 0;
        // Map is used as the idle value of index; with mode 0 the stage switch is not reached
        // anyway.
        index = TTutorial.Map;
        isTutorialNow = 0;
        DestroyTutorialObj();
    }
    //
    // EVENTS
    //
    public void OpenEvent()
    {
        // Enables input for the shown panel by moving the mode from 1 to 2. It is public so the
        // panel object can call it once it has opened.
        isTutorialNow = 2;
    }
    void Update()
    {
        // Every live s_Tutorial instance calls the shared static update, so the pulse advances
        // once per instance each frame.
        UpdateBlinkObjects();   
    }
}
