/*
 * Drives one board piece: objType and kind choose which per-frame animation Update runs and how
 * clicks, kills, growth and chest opening respond. Level code sets pX, pY, startPos and AnimStage,
 * then calls public methods such as ClickObject, Kill, GrowUp or OpenChest. These swap animator
 * controllers taken from s_Prefabs, spawn effect objects under LevelContainer, add score through
 * s_Player and play sounds through s_Audio. Growth is tracked by s_Level.GrowEggsCount: each
 * started growth adds one, each finished growth subtracts one, and a finish that brings it to zero
 * or below calls DoMatchObjects(false). Awake must run first, since most methods use the
 * references it caches.
 */
using UnityEngine;
using System.Collections.Generic;
public class s_Object : MonoBehaviour {
    /// <summary>
    /// Slot in sPrefabs.pObjects_IdleAnimations holding this piece's idle controller; UpdateBird
    /// restores that controller on deselection, and AssignObject copies the value from a template.
    /// </summary>
    public int index;
    /// <summary>
    /// Board column and row; compared with sLevel.Checked_x and Checked_y to tell whether this
    /// piece is the selected cell, and handed on to spawned effects.
    /// </summary>
    public int pX;
    public int pY;
    /// <summary>
    /// Category that picks the branch in Update, ClickObject, Kill and GrowUp: 1, 2, 6 and 4 use
    /// the bird animations, 7 the wall logic, 9 the indicator, and 3 the chain handling in
    /// OpenChest and UpdateSortingOrder.
    /// </summary>
    public int objType;
    /// <summary>
    /// Subtype within objType: birds use it 1-based (kind - 1) into per-kind prefab arrays, bonuses
    /// pick explosions 1 to 4, cats pick score and match animation, and for objType 3 OpenChest
    /// steps it down from 2 to 1 to 0.
    /// </summary>
    public int kind;
    /// <summary>
    /// While true, the piece runs UpdateBoundedBird, and most kill modes in Kill turn it into its
    /// free form instead of removing it.
    /// </summary>
    public bool bounded;
    /// <summary>
    /// Small pieces are grown by GrowUp, run only the scale-in stages, and score nothing when
    /// killed by simple, rocket or burned.
    /// </summary>
    public bool small;
    /// <summary>
    /// Set by GrowUp and cleared when stage 21 reaches full size.
    /// </summary>
    public bool growing;
    /// <summary>
    /// Level data whose event_name decides what Killcat leaves in the cell.
    /// </summary>
    public TLevelCat info;
    s_Level sLevel;
    s_Prefabs sPrefabs;
    s_GameInterface sGi;
    Animator locAnim;
    /// <summary>
    /// Counter for JumpCat: checkJump fails while it is below 1, and each jump resets it to 0.
    /// </summary>
    int jumpStage;

    /// <summary>
    /// Displayed value, raised toward s_Player.boss_health by UpdateBossIndicator at one unit per
    /// second.
    /// </summary>
    [HideInInspector] public float boss_Health_counter;
    /// <summary>
    /// Per-frame animation state: 0 rest, 1 selection bounce, 10 and 11 scale-in, 20 and 21 grow to
    /// full size.
    /// </summary>
    [HideInInspector] public int AnimStage;
    /// <summary>
    /// Phase of the bounce or current scale, depending on AnimStage.
    /// </summary>
    [HideInInspector] public float TimeCounter;
    [HideInInspector] public float growcounter;

    /// <summary>
    /// Rest position; the bounce is offset from it and idle pieces slide down to it.
    /// </summary>
    [HideInInspector] public Vector3 startPos;
    [HideInInspector] public Renderer rend;
    Transform tr;
    /// <summary>
    /// Child named indicator_progress, when present; its scale and height are driven by
    /// UpdateBossIndicator.
    /// </summary>
    GameObject iBossProgress;
    //--------------------------------------
    public void AssignObject(GameObject newObj) {
        // Turns this instance into another piece without recreating it: type fields, scale and
        // controller come from the template, and the sorting order is reapplied so chain or
        // indicator children are restacked for the new objType.
        s_Object sBird = newObj.GetComponent<s_Object>();
        objType = sBird.objType;
        kind = sBird.kind;
        bounded = sBird.bounded;
        small = sBird.small;
        growing = sBird.growing;
        index = sBird.index;
        this.transform.localScale = newObj.transform.localScale;

        Animator temp1 = newObj.GetComponent<Animator>();
        this.GetComponent<Animator>().runtimeAnimatorController = temp1.runtimeAnimatorController;
        UpdateSortingOrder(rend.sortingOrder);
    }
    //--------------------------------------
    void Awake() {
        // Scene objects are found by name, so Level, MainObject, GameInterface and Location must
        // exist when the piece wakes; the indicator child is optional.
        sLevel = GameObject.Find("Level").GetComponent<s_Level>();
        sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
        sGi = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
        locAnim = GameObject.Find("Location").GetComponent<Animator>();
        if (transform.Find("indicator_progress") != null) {
            iBossProgress = transform.Find("indicator_progress").gameObject;
        }
        rend = GetComponent<Renderer>();
        tr = transform;
        TimeCounter = 0.0f;
        growcounter = 0.0f;
    }
    //--------------------------------------
    void Update() {
        // Other object types, such as chests, have no per-frame animation here.
        if (objType == 1 || objType == 2 || objType == 6 || objType == 4) //birds, frags, crowns, bonus4
        {
            if (bounded == false)
                UpdateBird();
            else 
                UpdateBoundedBird();
        }
        else if (objType == 7) {
            UpdateWall();
        }
        else if (objType == 9) {
            UpdateBossIndicator();
        }
    }
    //--------------------------------------
    public void UpdateSortingOrder(int value) {
        rend.sortingOrder = value;
        // Children draw just above the base order: for chests the chains at +1, +2 and +3; for
        // objType 9 hamburger and fx_left at +1, the indicator panel and progress at +2. Missing
        // children are skipped.
        if (objType == 3) {
            if (transform.Find("p_Chain_1") != null) {
                GameObject s = transform.Find("p_Chain_1").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 1;
            }
            if (transform.Find("p_Chain_2") != null) {
                GameObject s = transform.Find("p_Chain_2").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 2;
            }
            if (transform.Find("p_Chain_3") != null) {
                GameObject s = transform.Find("p_Chain_3").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 3;
            }
        }
        else if (objType == 9) {
            if (transform.Find("hamburger") != null) {
                GameObject s = transform.Find("hamburger").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 1;
            }
            if (transform.Find("indicator_panel") != null) {
                GameObject s = transform.Find("indicator_panel").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 2;
            }
            if (transform.Find("indicator_progress") != null) {
                GameObject s = transform.Find("indicator_progress").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 2;
            }
            if (transform.Find("fx_left") != null) {
                GameObject s = transform.Find("fx_left").gameObject;
                s.GetComponent<Renderer>().sortingOrder = value + 1;
            }
        }
    }
    //--------------------------------------
    void UpdateBird() {
        if (small == false) {
            // Runs every frame, so deselection is noticed without a callback: scale returns to 1
            // and the idle controller is restored only when leaving a non-zero stage, not
            // reassigned each frame.
            if (sLevel.Checked_x != pX || sLevel.Checked_y != pY) {
                tr.localScale = new Vector3(1, 1, 1);
                if (AnimStage != 0)
                    GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[index].GetComponent<Animator>().runtimeAnimatorController;
                AnimStage = 0;
            }

            switch (AnimStage) {
            case 0: {
                    // Slides down at one unit per second and snaps to startPos on overshoot; a
                    // piece at or below startPos is left where it is.
                    if (tr.localPosition.y > startPos.y) {
                        tr.localPosition = tr.localPosition + new Vector3(0, -Time.deltaTime * 1.0f, 0);
                        if (tr.localPosition.y <= startPos.y) {
                            tr.localPosition = startPos;
                        }
                    }
                }
                break;
            case 1: {
                    // Phase advances 6 radians per second; the absolute sine makes the scale pulse
                    // between 1.0 and 1.2, and the piece rises by 0.8 of the extra scale. Example:
                    // at phase pi/2 the scale is 1.2 and the lift 0.16.
                    TimeCounter += Time.deltaTime * 6;
                    float temp1 = 1.0f + Mathf.Abs(Mathf.Sin(TimeCounter)) * 0.2f;
                    tr.localScale = new Vector3(temp1, temp1, temp1);
                    tr.localPosition = startPos + new Vector3(0, (temp1 - 1.0f) * 0.8f, 0);
                }
                break;
            }
        }
        else {
            switch (AnimStage) {
            case 10: {
                    // Scales up from whatever TimeCounter holds at one unit per second, capped at
                    // 1 before returning to stage 0; starting from 0 the scale-in takes one
                    // second.
                    TimeCounter += Time.deltaTime * 1.0f;
                    if (TimeCounter >= 1.0f) {
                        TimeCounter = 1.0f;
                        AnimStage = 0;
                    }
                    gameObject.transform.localScale = new Vector2(TimeCounter, TimeCounter);
                }
                break;
            }
        }
    }
    //--------------------------------------
    void UpdateBoundedBird() {
        // Stage 10 resets the counter and hands over to 11, where small pieces grow from 0 to 0.7
        // in 0.7 seconds; stage 20 starts from 0.7 and stage 21 reaches 1.0 after 0.3 seconds.
        switch (AnimStage) {
        case 10: {
                TimeCounter = 0.0f;
                AnimStage = 11;
            }
            break;
        case 11: {
                if (small) {
                    TimeCounter += Time.deltaTime * 1.0f;
                    if (TimeCounter >= 0.7f) {
                        TimeCounter = 0.7f;
                        AnimStage = 0;
                    }
                    gameObject.transform.localScale = new Vector2(TimeCounter, TimeCounter);
                }
            }
            break;
        case 20: {
                TimeCounter = 0.7f;
                AnimStage = 21;
            }
            break;
        case 21: {
                TimeCounter += Time.deltaTime * 1.0f;
                if (TimeCounter >= 1.0f) {
                    TimeCounter = 1.0f;
                    growing = false;
                    AnimStage = 0;
                    // Closes one pending growth; when none remain the level re-runs matching.
                    sLevel.GrowEggsCount--;
                    if (sLevel.GrowEggsCount <= 0) {
                        sLevel.DoMatchObjects(false);
                    }
                }
                gameObject.transform.localScale = new Vector2(TimeCounter, TimeCounter);
            }
            break;
        }
    }
    //--------------------------------------
    void UpdateWall() {
        // Same staged scale-in and grow-up as UpdateBoundedBird, applied to walls, including the
        // GrowEggsCount countdown at stage 21.
        switch (AnimStage) {
        case 10: {
                TimeCounter = 0.0f;
                AnimStage = 11;
            }
            break;
        case 11: {
                if (small) {
                    TimeCounter += Time.deltaTime * 1.0f;
                    if (TimeCounter >= 0.7f) {
                        TimeCounter = 0.7f;
                        AnimStage = 0;
                    }
                    gameObject.transform.localScale = new Vector2(TimeCounter, TimeCounter);
                }
            }
            break;
        case 20: {
                TimeCounter = 0.7f;
                AnimStage = 21;
            }
            break;
        case 21: {
                TimeCounter += Time.deltaTime * 1.0f;
                if (TimeCounter >= 1.0f) {
                    TimeCounter = 1.0f;
                    growing = false;
                    AnimStage = 0;
                    sLevel.GrowEggsCount--;
                    if (sLevel.GrowEggsCount <= 0) {
                        sLevel.DoMatchObjects(false);
                    }
                }
                gameObject.transform.localScale = new Vector2(TimeCounter, TimeCounter);
            }
            break;
        }
    }
    //--------------------------------------
    void UpdateBossIndicator() {
        // Only moves upward toward s_Player.boss_health, at one unit per second, and never past
        // it.
        if (boss_Health_counter < s_Player.boss_health) {
            boss_Health_counter += Time.deltaTime * 1;
            if (boss_Health_counter >= s_Player.boss_health)
                boss_Health_counter = s_Player.boss_health;
            // Fill is the shown value over the level's target; the bar is scaled vertically by it
            // and its height set from it. Example: fill 0.5 gives y = 0.147 + 0.05 = 0.197, fill 1
            // gives 0.147.
            float fill = (boss_Health_counter / sLevel.boss_health);
            Transform tempTransform = iBossProgress.transform;
            tempTransform.localScale = new Vector3(1, fill, 1);
            tempTransform.localPosition = new Vector3(tempTransform.localPosition.x, 0.147f + 0.1f * (1.0f - fill), 1);
        }
    }
    //--------------------------------------          
    public void ClickObject() {
        if (objType == 1 || objType == 2 || objType == 6 || objType == 4) //birds, frags, crowns, bonus4
        {
            // The bounce starts at phase 0.2; birds and crowns also switch to their chosen-state
            // controller, crowns using slot 6 of pBirds_ChosenSprites.
            TimeCounter = 0.2f;
            AnimStage = 1;
            if (objType == 1)
                GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pBirds_ChosenSprites[kind - 1].GetComponent<Animator>().runtimeAnimatorController;
            else if (objType == 6)
                GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pBirds_ChosenSprites[6].GetComponent<Animator>().runtimeAnimatorController;
        }
        //играем звук
        if (objType == 1 || objType == 6) //если птица или коронка
        {
            // Birds and crowns stop any running object loop sound after the pick sound.
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_pick, s_Audio.instance.clips.clip_object_pick[0]);
            s_Audio.instance.StopSfx(s_Audio.instance.sfx.sfx_object_loop);
        }
        else if (objType == 4) //если бонус
        {
            // clip_object_pick is indexed by bonus kind directly, and only kinds up to 4 start a
            // loop.
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_pick, s_Audio.instance.clips.clip_object_pick[kind]);
            if (kind <= 4) s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_loop, s_Audio.instance.clips.clip_object_loop[kind]);
        }
        else if (objType == 2) //если фрагмент
        {
            // Fragments use pick clip 6 and loop clip 0.
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_pick, s_Audio.instance.clips.clip_object_pick[6]);
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_loop, s_Audio.instance.clips.clip_object_loop[0]);
        }


    }
    //--------------------------------------
    public void StartMovingObject(List<TPoint> iPath) {
        // The path goes to the first inactive pooled mover found in sLevel.MovedObjects; the move
        // is counted and the panel refreshed only when one is found.
        int maxCount = sLevel.MovedObjects.Length;
        for (int i = 0; i < maxCount - 1; i++) {
            if (sLevel.MovedObjects[i].activeSelf == false) {
                sLevel.MovedObjects[i].GetComponent<s_MovingObject>().StartMoving(iPath);
                s_Player.moves++;
                sGi.UpdatePanelTask2(false);
                break;
            }
        }
    }
    //--------------------------------------          
    public void Kill(string val, int iGroupColor) {
        // Only active pieces are processed; the task panel refresh at the end runs either way.
        if (gameObject.activeSelf == true) {
            // Clears the level's selection when it points at this cell.
            if (pX == sLevel.Checked_x && pY == sLevel.Checked_y)
                sLevel.UnCheckObject();

            if (objType == 1 || objType == 6) //if it is a bird or a crown
            {
                if (bounded == false) {
                    // Regular birds count toward birdsMatched by kind before the kill mode is
                    // applied.
                    if (objType == 1) //regular bird
                        s_Player.birdsMatched[kind - 1]++;

                    // simple and rocket always deactivate the piece; only large ones spawn a fly
                    // animation and score.
                    if (val == "simple" || val == "rocket") {
                        if (small == false) {
                            if (objType == 6) //if it is a crown
                                kind = 7;
                            // Crowns take kind 7, so they fly with pBirds_FlyAnimations[6]; kind
                            // stays overwritten.
                            GameObject flyBonus = (GameObject)Instantiate(sPrefabs.pBirds_FlyAnimations[kind - 1]);
                            flyBonus.GetComponent<s_FlyingBird>().StartFlying(pX, pY);
                            s_Player.Score(TScore.bird_match);
                        }
                        gameObject.SetActive(false);
                    }
                    else if (val == "burned") {
                        // Only large pieces burn; small ones stay active. Crowns count toward the
                        // crown award as well as the burned-birds award.
                        if (small == false) {
                            if (objType == 6) //if it is a crown
                            {
                                s_Player.award_CrownsKilled++;
                                s_Awards.CheckForNewAwards();
                            }
                            //check for awards
                            s_Player.award_BirdsWereBurned++;
                            s_Awards.CheckForNewAwards();

                            // Parented to LevelContainer rather than this piece, since a child of
                            // this piece would go inactive with it two lines below.
                            GameObject temp1 = (GameObject)Instantiate(sPrefabs.pBirds_Burn, transform.position, Quaternion.identity);
                            GameObject temp2 = GameObject.Find("LevelContainer");
                            temp1.transform.parent = temp2.transform;
                            temp1.SetActive(true);
                            gameObject.SetActive(false);
                            s_Player.Score(TScore.bird_match);
                            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_bomba_burn);
                        }
                    }
                    else if (val == "shocked") {
                        // Shocking removes the piece whatever its size, spawning the per-kind
                        // shock effect.
                        GameObject temp2 = (GameObject)Instantiate(sPrefabs.pBirds_Shocked[kind - 1], transform.position, Quaternion.identity);
                        GameObject temp4 = GameObject.Find("LevelContainer");
                        temp2.transform.parent = temp4.transform;
                        temp2.SetActive(true);

                        gameObject.SetActive(false);
                        s_Player.Score(TScore.bird_match);
                    }
                    else if (val == "color") {
                        // Repainting keeps the piece active and turns it into the idle template at
                        // iGroupColor.
                        AssignObject(sPrefabs.pObjects_IdleAnimations[iGroupColor]);
                        s_Player.Score(TScore.bird_paint_drop);
                    }
                }
                else {
                    if (val == "color") {
                        // Bound pieces use the template six slots further on; example: iGroupColor
                        // 2 selects slot 8.
                        AssignObject(sPrefabs.pObjects_IdleAnimations[iGroupColor + 6]);
                        s_Player.Score(TScore.bird_paint_drop);
                    }
                    else {
                        // Other kill modes free a large bound piece; small bound pieces are left
                        // unchanged.
                        if (small == false) {
                            //check for awards
                            s_Player.award_BirdsUnbounded++;
                            s_Awards.CheckForNewAwards();

                            // bounded comes from the template through AssignObject; it is not
                            // cleared here. Birds take slot kind, crowns slot 18.
                            if (objType != 6)
                                AssignObject(sPrefabs.pObjects_IdleAnimations[kind]);
                            else
                                AssignObject(sPrefabs.pObjects_IdleAnimations[18]);


                            GameObject temp1 = (GameObject)Instantiate(sPrefabs.pBirds_UnboundSprite, transform.position, Quaternion.identity);
                            GameObject temp2 = GameObject.Find("LevelContainer");
                            temp1.transform.parent = temp2.transform;
                            temp1.SetActive(true);
                            // The unbind effect's animator is enabled explicitly after activation.
                            temp1.GetComponent<Animator>().enabled = true;

                            s_Player.Score(TScore.bird_unbound);
                            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_bird_unbound);
                        }

                    }
                }
            }
            else if (objType == 4 && kind >= 1 && kind <= 4) {
                // Bonus kinds outside 1 to 4 are not exploded; only the panel refresh runs for
                // them.
                GameObject explosion;
                // Kinds 1 to 3 use the explosion at kind - 1; kind 4 uses a per-color prefab.
                if (kind >= 1 && kind <= 3)
                    explosion = (GameObject)Instantiate(sPrefabs.pBonuses_Explosion[kind - 1], transform.position, Quaternion.identity);
                else {
                    // With color 0 a random bird kind is drawn; colors are 1-based, so color 3
                    // selects pBonus4_Exp_colors[2].
                    if (iGroupColor == 0)
                        iGroupColor = sLevel.GetRandomBirdKind();

                    explosion = (GameObject)Instantiate(sPrefabs.pBonus4_Exp_colors[iGroupColor - 1], transform.position, Quaternion.identity);
                }

                if (kind == 1) {
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_bomba_exp);
                    s_Player.Score(TScore.bird_bomb);
                }
                else if (kind == 2) {
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_fireworks_exp);
                    s_Player.Score(TScore.bird_fireworks);
                }
                else if (kind == 3) {
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_lightning_exp);
                    s_Player.Score(TScore.bird_chainlightning);
                }
                else if (kind == 4) {
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_paint_exp);
                    s_Player.Score(TScore.bird_paint);
                }

                GameObject temp2 = GameObject.Find("LevelContainer");
                explosion.transform.parent = temp2.transform;
                explosion.SetActive(true);
                // The resolved color is passed on, so a random pick made above is the one the
                // explosion receives.
                s_Bonus_explosion temp1 = explosion.GetComponent<s_Bonus_explosion>();
                temp1.groupColor = iGroupColor;
                temp1.kind = kind;
                temp1.pX = pX;
                temp1.pY = pY;
                gameObject.SetActive(false);

            }
            else if (objType == 7) {
                // A free wall is destroyed with the level's explosion style; a bound wall is only
                // unbound and stays active.
                if (bounded == false) {
                    s_Player.award_WallsDestroyed++;
                    s_Awards.CheckForNewAwards();

                    GameObject temp1 = (GameObject)Instantiate(sPrefabs.pWall_Explosions[sLevel.wall_explosion_setting], transform.position, Quaternion.identity);
                    GameObject temp2 = GameObject.Find("LevelContainer");
                    temp1.transform.parent = temp2.transform;
                    temp1.SetActive(true);
                    gameObject.SetActive(false);
                    s_Player.Score(TScore.wall_destroy);
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_wall_destroy, s_Audio.instance.clips.clip_wall_destroy[1]);
                }
                else {
                    // The unbind effect copies this wall's current sprite and draws one layer
                    // above it; the wall then takes the idle controller that GetWallIndex picks
                    // for its cell.
                    bounded = false;
                    GameObject temp1 = (GameObject)Instantiate(sPrefabs.pWall_Unbound, transform.position, Quaternion.identity);
                    temp1.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
                    GameObject temp2 = GameObject.Find("LevelContainer");
                    temp1.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 1;
                    temp1.transform.parent = temp2.transform;
                    temp1.SetActive(true);

                    int wall_index = sLevel.GetWallIndex(sLevel.location, pX, pY, false);
                    GetComponent<Animator>().runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[wall_index].GetComponent<Animator>().runtimeAnimatorController;

                    s_Player.Score(TScore.wall_unbound);
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_wall_destroy, s_Audio.instance.clips.clip_wall_destroy[0]);
                }
            }

        }

        // Runs even when the piece was already inactive.
        s_GameInterface temp3 = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
        temp3.UpdatePanelTask2(false);
    }
    //--------------------------------------          
    public void Killcat(List<TPoint> birds) {
        //добавляем очки
        switch (kind) {
        // Score depends on cat kind 1 to 5; other kinds score nothing here.
        case 1:
            s_Player.Score(TScore.cat_1);
            break;
        case 2:
            s_Player.Score(TScore.wall_destroy);
            break;
        case 3:
            s_Player.Score(TScore.boss_attack);
            break;
        case 4:
            s_Player.Score(TScore.cat_4);
            break;
        case 5:
            s_Player.Score(TScore.cat_5);
            break;
        }

        // kind must be at least 1, as it indexes kind - 1; the match animation takes this cat's
        // draw order and the given birds.
        GameObject temp1 = (GameObject)Instantiate(sPrefabs.pCats_MatchAnimations[kind - 1], transform.position, Quaternion.identity);
        temp1.GetComponent<Renderer>().sortingOrder = rend.sortingOrder;
        temp1.GetComponent<s_MatchCat>().StartAnimation(birds);

        if (info.event_name == "event_drop_bonus") //убили кошку, сверху выпала бонусная соломинка
        {
            // The cat's piece is reused as the dropped bonus: template 24 + event_value, so
            // event_value 2 gives slot 26.
            AssignObject(sPrefabs.pObjects_IdleAnimations[24 + info.event_value]);
            gameObject.SetActive(true);
        }
        else if (info.event_name == "event_drop_key") //убили кошку, сверху выпал ключ от сундука
        {
            // The key drop uses template slot 0.
            AssignObject(sPrefabs.pObjects_IdleAnimations[0]);
            gameObject.SetActive(true);
        }
        else gameObject.SetActive(false);
        // Counted for every cat, whatever the event.
        s_Player.catsWereKilled++;

        //check for awards
        s_Player.award_CatsWereKilled++;
        s_Awards.CheckForNewAwards();

        s_GameInterface temp2 = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
        temp2.UpdatePanelTask2(false);
    }
    //--------------------------------------
    public void OpenChest() {
        // Each call opens one stage: at kind 2 or 1 the matching chain child is destroyed, an
        // escape plays and kind steps down; at kind 0 the first chain goes, the last escape plays
        // and the chest is deactivated.
        if (objType == 3) {
            //check for new awards
            s_Player.maxCombo++;
            if (s_Player.award_MaxCombo < s_Player.maxCombo)
            {
                s_Player.award_MaxCombo = s_Player.maxCombo;
                s_Awards.CheckForNewAwards();
            }
            // Score and sound differ between the final release at kind 0 and unchaining.
            if (kind != 0)
                s_Player.Score(TScore.bird_unchained_nestling);
            else
                s_Player.Score(TScore.bird_savenestling);

            if (kind != 0)
                s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_nestling_open, s_Audio.instance.clips.clip_nestling_open[0]);
            else
                s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_nestling_open, s_Audio.instance.clips.clip_nestling_open[1]);

            if (kind == 0) {
                if (gameObject.transform.Find("p_Chain_1") != null) {
                    GameObject temp1 = gameObject.transform.Find("p_Chain_1").gameObject;
                    Destroy(temp1);
                    temp1 = null;
                }
                // Offset slightly and given the chest's order before s_CagedNestling restacks its
                // parts; placed under LevelContainer because the chest is deactivated below.
                GameObject temp2 = (GameObject)Instantiate(sPrefabs.pNestling_EscapeAnimations[kind], transform.position + new Vector3(0.02f, -0.02f, 0.0f), Quaternion.identity);
                temp2.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder;
                temp2.GetComponent<s_CagedNestling>().UpdateSortingOrder();
                GameObject temp3 = GameObject.Find("LevelContainer");
                temp2.transform.parent = temp3.transform;
                temp2.SetActive(true);

                gameObject.SetActive(false);
                //возможно победа в ивенте
                s_GameInterface temp4 = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
                temp4.UpdatePanelTask2(false);
            }
            else if (kind == 1) {
                if (gameObject.transform.Find("p_Chain_2") != null) {
                    GameObject temp1 = gameObject.transform.Find("p_Chain_2").gameObject;
                    Destroy(temp1);
                    temp1 = null;
                }
                // Sits higher on the chest, at +2 and +3 matching the p_Chain_2 and p_Chain_3
                // orders from UpdateSortingOrder; left unparented while the chest stays active.
                GameObject temp2 = (GameObject)Instantiate(sPrefabs.pNestling_EscapeAnimations[kind], transform.position + new Vector3(0.041f, 0.2841f, 0.0f), Quaternion.identity);
                temp2.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 2;
                temp2.SetActive(true);
                kind = 0;
            }
            else if (kind == 2) {
                if (gameObject.transform.Find("p_Chain_3") != null) {
                    GameObject temp1 = gameObject.transform.Find("p_Chain_3").gameObject;
                    Destroy(temp1);
                    temp1 = null;
                }
                GameObject temp2 = (GameObject)Instantiate(sPrefabs.pNestling_EscapeAnimations[kind], transform.position + new Vector3(0.014f, 0.3100f, 0.0f), Quaternion.identity);
                temp2.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 3;
                temp2.SetActive(true);
                kind = 1;
            }
        }
    }
    //--------------------------------------    
    public void GrowUp() {
        if (objType == 1) //если птица
        {
            // Only small birds of kind 1 to 6 grow; large ones are ignored.
            if (kind >= 1 && kind <= 6) {
                if (small == true) {
                    // A free small bird spawns a grow-up effect over itself with its cell; small
                    // is not cleared here, GrowUpFinished later reassigns a template.
                    if (bounded == false) {
                        growing = true;
                        GameObject growBird = (GameObject)Instantiate(sPrefabs.pBirds_GrowUpSprites[kind - 1], transform.position, Quaternion.identity);
                        GameObject temp2 = GameObject.Find("LevelContainer");
                        growBird.transform.parent = temp2.transform;
                        growBird.SetActive(true);
                        growBird.GetComponent<Renderer>().sortingOrder = rend.sortingOrder + 1;
                        s_GrowupBird temp1 = growBird.GetComponent<s_GrowupBird>();
                        temp1.pX = pX;
                        temp1.pY = pY;
                        // Each started growth adds one pending growth to the level counter.
                        sLevel.GrowEggsCount += 1;
                    }
                    else {
                        // A bound small bird grows in place through stages 20 and 21 of
                        // UpdateBoundedBird.
                        small = false;
                        growing = true;
                        AnimStage = 20;
                        sLevel.GrowEggsCount += 1;
                    }
                }
            }
        }
        else if (objType == 6) //если коронка
        {
            if (small == true) {
                growing = true;
                // Crowns use grow-up slot 6, after the six bird kinds at 0 to 5.
                GameObject globalBonus = (GameObject)Instantiate(sPrefabs.pBirds_GrowUpSprites[6], transform.position, Quaternion.identity);
                GameObject temp2 = GameObject.Find("LevelContainer");
                globalBonus.transform.parent = temp2.transform;
                globalBonus.SetActive(true);
                globalBonus.GetComponent<Renderer>().sortingOrder = rend.sortingOrder + 1;
                s_GrowupBird temp1 = globalBonus.GetComponent<s_GrowupBird>();
                temp1.pX = pX;
                temp1.pY = pY;
                sLevel.GrowEggsCount += 1;
            }
        }
        else if (objType == 7) //если стена
        {
            // Walls grow in place through stages 20 and 21 of UpdateWall.
            if (small == true) {
                small = false;
                growing = true;
                AnimStage = 20;
                sLevel.GrowEggsCount += 1;
            }
        }
    }
    //--------------------------------------     
    public void GrowUpFinished() {
        // Birds become template kind, crowns template 18; every type is reactivated and closes one
        // pending growth, the last one re-running matching.
        if (objType == 1)
            AssignObject(sPrefabs.pObjects_IdleAnimations[kind]);
        else if (objType == 6)
            AssignObject(sPrefabs.pObjects_IdleAnimations[18]);


        gameObject.SetActive(true);
        sLevel.GrowEggsCount--;
        if (sLevel.GrowEggsCount <= 0) {
            sLevel.DoMatchObjects(false);
        }
    }
    //--------------------------------------    
    public void MoveCat() {
        // -1 means no empty neighbour, and the cat stays put.
        int direction = sLevel.GetRandomEmptyDirectionAround(pX, pY);
        if (direction != -1) {
            // The move animation chosen by direction takes over while this piece is hidden.
            GameObject movingCat = (GameObject)Instantiate(sPrefabs.pCat4_MoveAnimation[direction], transform.position, Quaternion.identity);
            GameObject temp2 = GameObject.Find("LevelContainer");
            movingCat.transform.parent = temp2.transform;
            movingCat.GetComponent<Renderer>().sortingOrder = rend.sortingOrder;
            movingCat.GetComponent<s_MovingCat>().StartMoving(direction, pX, pY);
            gameObject.SetActive(false);

            // Reuses the first null slot in sLevel.MovingCats and appends only when none is free.
            int maxCount = sLevel.MovingCats.Count;
            bool foundFree = false;
            for (int i = 0; i < maxCount; i++) {
                if (sLevel.MovingCats[i] == null) {
                    sLevel.MovingCats[i] = movingCat;
                    foundFree = true;
                    break;
                }
            }
            if (foundFree == false)
                sLevel.MovingCats.Add(movingCat);

        }
    }
    //--------------------------------------      
    public void JumpCat() {
        // Jumps on every second call; if no target cell is found (X of -1), jumpStage stays at 1
        // and the next call tries again.
        if (checkJump() == true) {
            TPoint targetPos = sLevel.GetAvailableMapCoord(true);
            if (targetPos.X != -1) {
                jumpStage = 0;
                GameObject jumpCat = (GameObject)Instantiate(sPrefabs.pCat5_JumpAnimation, transform.position, Quaternion.identity);
                GameObject temp2 = GameObject.Find("LevelContainer");
                jumpCat.transform.parent = temp2.transform;
                jumpCat.GetComponent<Renderer>().sortingOrder = rend.sortingOrder;
                jumpCat.GetComponent<s_JumpingCat>().StartAnimation(F.Point(pX, pY), targetPos);
                gameObject.SetActive(false);
                // Same slot reuse as MoveCat, on sLevel.JumpingCats.
                int maxCount = sLevel.JumpingCats.Count;
                bool foundFree = false;
                for (int i = 0; i < maxCount; i++) {
                    if (sLevel.JumpingCats[i] == null) {
                        sLevel.JumpingCats[i] = jumpCat;
                        foundFree = true;
                        break;
                    }
                }
                if (foundFree == false)
                    sLevel.JumpingCats.Add(jumpCat);

            }
        }
    }
    //--------------------------------------          
    bool checkJump() {
        // Example: from 0, the first call sets 1 and returns false; later calls return true until
        // JumpCat resets it.
        if (jumpStage < 1) {
            jumpStage += 1;
            return false;
        }
        return true;
    }
    //--------------------------------------
    public void FeedBoss() {
        Animator anim = GetComponent<Animator>();
        // boss_health counts feedings; UpdateBossIndicator and FinishFeedingBoss compare it with
        // the level's target.
        s_Player.boss_health++;
        // The animator is moved to idle and stepped one frame before the feed state is played.
        anim.Play("objects_idle_5");
        anim.Update(Time.deltaTime);
        anim.Play("Cat_Boss_feed_animation");
        s_Player.Score(TScore.boss_attack);
        s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_boss, s_Audio.instance.clips.clip_boss[0]);

    }
    //--------------------------------------
    public void FinishFeedingBoss() {
        Animator anim = GetComponent<Animator>();
        // Sleep animation and sound only once feedings reach the level target; the panel refresh
        // runs every time.
        if (s_Player.boss_health >= sLevel.boss_health) {
            anim.Play("Cat_Boss_Sleep_animation");
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_boss, s_Audio.instance.clips.clip_boss[1]);
        }
        s_Game temp2 = GameObject.Find("Game").GetComponent<s_Game>();
        s_GameInterface temp1 = temp2.transform.Find("GameInterface").GetComponent<s_GameInterface>();
        temp1.UpdatePanelTask1();
    }
    //--------------------------------------
    public void BossDefeatedEvent() {
        // Transform.Find also finds inactive children, unlike GameObject.Find used for the
        // container.
        GameObject go = GameObject.Find("ResultMessageContainer").transform.Find("Result_Message").gameObject;
        go.GetComponent<s_ResultMessage>().StartEvent(true);
        GetComponent<Animator>().Play("Cat_Boss_Sleep_2_animation");
    }
}
