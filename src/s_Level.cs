/*
 * Keeps a tile-game board as two matching grids of GameObjects: Map for the cells and Objects for
 * what sits on them, where an inactive object means an empty cell. LoadLevel clears the level
 * container, allocates the grids once, refills the pool of moving-object slots and then hands off
 * to the map generator and loader. A turn runs through DoMatchObjects, which keeps removing
 * matches until none remain. It then grows objects, updates falling cats, spawns new cats and
 * objects into free cells, starts cats moving and refreshes gates, and a board with no free cell
 * ends the level as failed. Free-cell queries check the grids, the destinations of active slots,
 * moving cats and jumping cats, and the two boss cells, so nothing is placed where something is
 * about to land.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
 
public class s_Level : MonoBehaviour{
[HideInInspector]
public string template = "default";
[HideInInspector]
public TMission mission;
/// <summary>
/// Only TTask.Combo is read here, in KillObjects. There taskAdditionalValue is the 1-based bird
/// color whose combo streak is counted in s_Player.birdsCombos.
/// </summary>
public TTask taskIndex = TTask.Moves;
public int taskValue = 10;
public int taskAdditionalValue = 0;
public int location;
public int level;


/// <summary>
/// Number of pooled move-animation instances that CreateMovedObjectsSlots makes on every load.
/// Queries that ask whether something is heading to a cell look only at these slots plus the cat
/// lists.
/// </summary>
public int MovedObjectsSlotSize;
/// <summary>
/// Grid size in cells, including the outer border ring that most scans skip. Map and Objects are
/// allocated with these sizes only when they are still null. The 18x18 scratch maps in the
/// free-cell searches need both values to be at most 18.
/// </summary>
public int levelwidth;
public int levelheight;
public int wall_explosion_setting;

public int birdsGenerationCount = 0;
/// <summary>
/// Relative spawn weights for bird colors 1 to 6, read by GetRandomBirdKind as index color-1. A
/// weight of 0 means that color is never picked by the weighted draw.
/// </summary>
public int[] birdsGenerationColor;

/// <summary>
/// Each spawn group uses the same three settings. Probability is a percent chance rolled
/// MaxAtOneTime times per turn, and the number of hits is capped by MaxAtLevel minus the count
/// already on the board.
/// </summary>
public int boundedBirds_Probability = 0;
public int boundedBirds_MaxAtOneTime = 0;
public int boundedBirds_MaxAtLevel = 0;

public int crows_Probability = 0;
public int crows_MaxAtOneTime = 0;
public int crows_MaxAtLevel = 0;

/// <summary>
/// Walls of type 1 are the unbounded walls counted by GetWallsCount(1), and type 2 below are the
/// bounded ones counted by GetWallsCount(2).
/// </summary>
public int walls_1_Probability = 0;
public int walls_1_MaxAtOneTime;
public int walls_1_MaxAtLevel;

public int walls_2_Probability = 0;
public int walls_2_MaxAtOneTime = 0;
public int walls_2_MaxAtLevel = 0;

/// <summary>
/// Playlist for the level; entry index is 1-based into music_game, and duration is the playback
/// time after which UpdateLevelMusic moves to the next entry.
/// </summary>
public List<TLevelMusic> levelMusic = new List<TLevelMusic>();

/// <summary>
/// Cat spawn rules. GenerateNewCats reads each entry, changes droped and shadow on its copy and
/// writes it back. An entry with droped set is skipped from then on, unless it is infinite, in
/// which case droped is never set.
/// </summary>
public List<TLevelCat> LevelCats = new List<TLevelCat>();

public bool BirdsCanMoveOnGates = true;

/// <summary>
/// When false, CheckForMultiplyMovesAbility refuses a new move while any pooled slot is still
/// active.
/// </summary>
public bool MultiplyMovesAbility = true;

[HideInInspector]
public bool boss = false;
/// <summary>
/// The boss takes two cells side by side: boss_pos and the cell to its right, as BossInThisPlace
/// checks.
/// </summary>
[HideInInspector]
public TPoint boss_pos;
[HideInInspector]
public int boss_health = 0;

/* слоты для объектов, двигающихся по полю в конкретный момент*/
/*объявлены в классе s_Level так как нужно, чтобы они двигались,
 * даже если скрипт объекта уничтожен (например, как лёжки,
 * которые должны скатиться со скаты после разрушения блока и добавлены на карту)*/
[HideInInspector]
public GameObject[] MovedObjects;

public s_LoadLevel sLoadLevel;
public s_GenerateMapStructure gMapStruct;
public s_Prefabs sPrefabs;
public s_Map sMap;
public s_Algorithms sAlg;

public GameObject levContainer;

/// <summary>
/// One GameObject per cell in both grids; code reads activeSelf on them without null checks, so
/// every cell must be filled by the generator before any scan runs.
/// </summary>
public GameObject[,] Map;
/// <summary>
/// Objects are switched on and off in place rather than created and destroyed; SetActive(true) plus
/// AssignObject is how a new egg, bird or wall appears in a cell.
/// </summary>
public GameObject[,] Objects;

[HideInInspector]
public int GrowEggsCount = 0;
[HideInInspector]
public int dropsCount = 0;

/// <summary>
/// Cats currently animating a walk or a jump. Their destinations (b for walkers, target for
/// jumpers) are treated as taken by every free-cell query. Entries may be null and are skipped.
/// </summary>
public List<GameObject> MovingCats = new List<GameObject>();
public List<GameObject> JumpingCats = new List<GameObject>();

/// <summary>
/// Cats still falling onto the board. They are created without a parent, so DestroyLevel does not
/// remove them. Destroyed entries compare equal to null and their slots are reused by CreateCat.
/// </summary>
public List<GameObject> DropedCats = new List<GameObject>();

[HideInInspector]
public int Checked_x = -1;
[HideInInspector]
public int Checked_y = -1;

[HideInInspector]
public bool isShakingNow = false;

    /// <summary>
    /// Clears the selection back to the -1 state and stops the looping selection sound.
    /// </summary>
    public void UnCheckObject(){
      Checked_x = -1;
      Checked_y = -1;
      s_Audio.instance.StopSfx(s_Audio.instance.sfx.sfx_object_loop);
    }

    /// <summary>
    /// Destroys every child of levContainer, which includes the pooled move slots, so LoadLevel
    /// must run this before CreateMovedObjectsSlots or the fresh pool would be destroyed too.
    /// </summary>
    public void DestroyLevel(){
        foreach (Transform child in levContainer.transform) {
		    Destroy(child.gameObject);
	    }
        LevelCats.Clear();
        levelMusic.Clear();
        Checked_x = -1;
        Checked_y = -1;

        //если в уровне не будет находиться котов, то DropedCats.Clear() использовать нельзя
    }

    /// <summary>
    /// Logs a start event with the level number padded to two digits. For example, level 5 gives
    /// "Level_&lt;05&gt;_Start" and level 12 gives "Level_&lt;12&gt;_Start".
    /// </summary>
    public void LoadLevel(){
        if(s_Player.level<=9){
            s_Flurry.LogEvent("Level_<0"+ s_Player.level +">_Start");
        }else{
            s_Flurry.LogEvent("Level_<"+ s_Player.level +">_Start");
        }
        DestroyLevel();

        // Allocated only on the first load. Later loads reuse the arrays, so a changed levelwidth
        // or levelheight does not resize them.
        if(Map == null){
            Map = new GameObject[levelwidth,levelheight];
        }
        if(Objects == null){
            Objects = new GameObject[levelwidth,levelheight];
        }

        // Order matters here. The pool is rebuilt after DestroyLevel has cleared the container,
        // and it exists before the structure and loader run.
        CreateMovedObjectsSlots();
        gMapStruct.GenerateMapStructure();
        sLoadLevel.Load();

        s_GameInterface script = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
        script.InitializeGameInterface();

        s_Audio.instance.ChangeAmbience(s_Audio.instance.GetLocationAmbience());
        // Starts the first playlist entry and resets the track pointer that UpdateLevelMusic
        // advances; with an empty playlist the current music is left unchanged.
        if(levelMusic.Count > 0){
            s_Audio.instance.ChangeMusic(s_Audio.instance.music_tracks.music_game[levelMusic[0].index-1]);
            s_Audio.instance.levelNowPlayingTrack = 0;
        }
    }

    /// <summary>
    /// Shorthand for a match pass that leaves combo streaks alone.
    /// </summary>
    public void DoMatchObjects(bool doGenerateNew){
        DoMatchObjects(doGenerateNew, false);
    }

    /// <summary>
    /// Each match found increments maxCombo and removes the groups, then calls itself with
    /// doGenerateNew false until the board has no match. So a chain of 3 cascades raises maxCombo
    /// by 3. New content is generated only when the first pass of a call finds no match, and
    /// checkCombo applies only to that first pass.
    /// </summary>
    public void DoMatchObjects(bool doGenerateNew, bool checkCombo){
        TMatchResult matched_objects = new TMatchResult();
        matched_objects = sAlg.MatchObjects();

        if(matched_objects.MatchWasDone){
            s_Player.maxCombo++;
            // Keeps the best chain length ever reached and checks awards only when that record is
            // beaten.
            if(s_Player.award_MaxCombo < s_Player.maxCombo){
                s_Player.award_MaxCombo = s_Player.maxCombo;
                s_Awards.CheckForNewAwards(null);
            }

            KillObjects(matched_objects.ObjectsGroups, checkCombo);
            DoMatchObjects(false);
        } else if(doGenerateNew){
            // A turn that ends without a match resets the chain before the board is refilled.
            s_Player.maxCombo = 0;
            // Turn order: objects grow, falling cats update, new cats are spawned, then new
            // objects fill the remaining free cells.
            GrowUpObjects();
            DropAllCats();
            GenerateNewCats();
            // GenerateNewObjects returns how many free cells remain after this turn's placements;
            // 0 means the board is full.
            if(GenerateNewObjects() > 0){
                MoveAllObjects();
                /*все гнзёздышки и вылупившиеся птицы начали двигаться и всё только сейчас обновляем доступность.*/
                UpdateAllGates();
            } else {
                /*нет свободных клеток, закончили уровень неудачей*/
                s_ResultMessage resMes = GameObject.Find("ResultMessageContainer").transform.Find("Result_Message").GetComponent<s_ResultMessage>();
                resMes.StartEvent(false);
            }
            // Counts one board turn each time generation runs, whether or not the level failed.
            s_Player.aiMoves++;
        }

        // Runs after every level of the recursion, so the task panel is refreshed once per match
        // pass as well as after generation.
        s_GameInterface script = GameObject.Find("GameInterface").GetComponent<s_GameInterface>();
        script.UpdatePanelTask2(false);
    }

    /* при нажатии на любую кнопку основная проверка приходит сюда. */
    public void DoMatchCatsOnly(){
        TMatchResult matched_objects = new TMatchResult();
        matched_objects = sAlg.MatchCatsOnly();

        if(matched_objects.MatchWasDone){
            KillObjects(matched_objects.ObjectsGroups, false);
        }
    }

    /// <summary>
    /// Scans interior cells only; objType 5 marks a cat, with kind 4 walking and kind 5 jumping,
    /// and other cat kinds stay where they are.
    /// </summary>
    public void MoveAllObjects(){
        //move the animals around the field
        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Map[x,y].activeSelf && Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 5){
                        if(script.kind == 4){
                            script.MoveCat();
                        } else if(script.kind == 5){
                            script.JumpCat();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks each gate on an active interior cell to refresh; run after cats have been sent moving
    /// so gates see their new destinations.
    /// </summary>
    public void UpdateAllGates(){
        for(int x = 1; x < levelwidth-1; x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Map[x,y].activeSelf){
                    GameObject gate = Map[x,y].GetComponent<s_Block>().gate;
                    if (gate != null){
                        gate.GetComponent<s_Gate>().UpdateGate();
                    }
                }
            }
        }
    }
////////////////////////////////////////////////////////////
////   Пытались уничтожать moved  объекты, но сломали коллайдеры, которые перестали уничтожаться и простоили все уровни вечно в таком состоянии
////   потом пытались вместо уничтожения, объект объявлять неактивным после того, как подходит к месту. На тесте поставили вечную политику и всё.
///    Затем всё-таки уничтожили всё и придумали слоты. Так что возможно игра будет тормозить, если слоты будут неправильного размера.
///    Вызывать метод надо в водно место, после полной генерации уровня. В нашей игре, думаю, лучше всего при старте левела.
    void CreateMovedObjectsSlots(){
        MovedObjects = new GameObject[MovedObjectsSlotSize];
        for(int i=0; i < MovedObjects.Length; i++){
            MovedObjects[i] = (GameObject)Instantiate(sPrefabs.pBirds_MoveAnimations[0,0]);
            MovedObjects[i].transform.parent = levContainer.transform;
            MovedObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// True when any active slot is heading to val. The loop does not stop early, but the answer is
    /// the same.
    /// </summary>
    public bool ObjectMovingToThisPlace(TPoint val){
        bool ret = false;
        int limit = MovedObjects.Length;

        for(int i = 0; i < limit; i++){
            if(MovedObjects[i].activeSelf){
                TPoint pos = MovedObjects[i].GetComponent<s_MovingObject>().b;
                if(val == pos){
                    ret = true;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Same check against walking cats, using their destination b; null entries are skipped.
    /// </summary>
    public bool CatMovingToThisPlace(TPoint val){
        bool ret = false;
        int limit = MovingCats.Count;

        for(int i = 0; i < limit; i++){
            if(MovingCats[i] != null){
                if(MovingCats[i].activeSelf){
                    TPoint pos = MovingCats[i].GetComponent<s_MovingCat>().b;
                    if(val == pos){
                        ret = true;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Same check against jumping cats, using their landing cell target.
    /// </summary>
    public bool CatJumpingToThisPlace(TPoint val){
        bool ret = false;
        int limit = JumpingCats.Count;

        for(int i = 0; i < limit; i++){
            if(JumpingCats[i] != null){
                if(JumpingCats[i].activeSelf){
                    TPoint pos = JumpingCats[i].GetComponent<s_JumpingCat>().target;
                    if(val == pos){
                        ret = true;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns true unless multiple moves are disabled and at least one slot is still active.
    /// </summary>
    public bool CheckForMultiplyMovesAbility(){
        bool ret = true;
        if(!MultiplyMovesAbility){
            if(GetMovedObjectsCount() > 0){
                ret = false;
            }
        }

        return ret;
    }


    /* Прыгучий кот должен прыгнуть на пустое место не зажатое со всех сторон */
    public int AvailableFieldsAroundThisCoord(int iX, int iY){
        int ret = 0;

        for(int i = 0;i < 4; i++){
            int x = iX + F.dir[i].X;
            int y = iY + F.dir[i].Y;

            s_Block script = Map[x,y].GetComponent<s_Block>();

            // The neighbour is read before the bounds test, so iX and iY must be interior cells to
            // keep x and y inside the arrays.
            if (x > 0 && x < levelwidth && y > 0 && y < levelheight &&
                Map[x,y].activeSelf && !script.arrow && script.gate == null &&
                script.newcat == null && !Objects[x,y].activeSelf
                && !ObjectMovingToThisPlace(F.Point(x,y)) && !CatMovingToThisPlace(F.Point(x,y)) &&  !CatJumpingToThisPlace(F.Point(x,y))
                && !BossInThisPlace(x,y)){
               ret += 1;
            }
        }

        return ret;
    }

    /* Для прыгающего кота нужны доступные клетки, которые не зажаты со всех сторон*/
    public List<TPoint> GetAvailableMapCoords(bool forJumpingCat){

        List<TPoint> positions = new List<TPoint>();

        // Scratch map where 1 marks a blocked cell and 0 a free one. Border cells keep the default
        // 0 but are never collected, because the final loop skips them.
        int[,] aMap = new int[18,18];

        //заполняем карту информацией о доступных клетках:
        //в 1 записываем все недоступные ячейки, 0 оставляем для доступных
        for(int x = 1;x <levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                aMap[x,y] = 1;
                if(Map[x,y].activeSelf && !Objects[x,y].activeSelf && !Objects[x,y].GetComponent<s_Object>().growing && !BossInThisPlace(x,y)){
                    s_Block script = Map[x,y].GetComponent<s_Block>();
                    if (!script.arrow && script.gate == null && script.newcat == null){ // это не блок со стрелочкой и не гейт
                        // For a jumping cat, a cell qualifies only when all four neighbours are
                        // free too. With forJumpingCat false every otherwise free cell qualifies.
                        if(!forJumpingCat || (forJumpingCat && AvailableFieldsAroundThisCoord(x,y) >= 4)){ // или этот объекта для обычного кота, или он для прыгающего и вокруг его клетки есть свободные для хода
                            aMap[x,y] = 0;
                        }
                    }
                }
            }
        }

        int limit = MovedObjects.Length;
        //бывают коогда уже не активные объекты всё-таки присутствуют в массиве
        for(int i = 0; i < limit; i++){
            if(MovedObjects[i].activeSelf){
                TPoint pos = MovedObjects[i].GetComponent<s_MovingObject>().b;
                aMap[pos.X,pos.Y] = 1;
            }
        }

        limit = MovingCats.Count;
        for(int i = 0; i < limit; i++){
            if(MovingCats[i] != null){
                if(MovingCats[i].activeSelf){
                    TPoint pos = MovingCats[i].GetComponent<s_MovingCat>().b;
                    aMap[pos.X,pos.Y] = 1;
                }
            }
        }

        limit = JumpingCats.Count;
        for(int i = 0; i < limit; i++){
            if(JumpingCats[i] != null){
                if(JumpingCats[i].activeSelf){
                    TPoint pos = JumpingCats[i].GetComponent<s_JumpingCat>().target;
                    aMap[pos.X,pos.Y] = 1;
                }
            }
        }

        //выбираем из карты доступных клеток все доступные клетки.
        //в результате список positions будет содержать все доступные для объекта клетки.
        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(aMap[x,y] == 0){
                    positions.Add(F.Point(x,y));
                }
            }
        }

        return positions;
    }

    /// <summary>
    /// Picks one free cell uniformly at random. When none is free it returns X and Y both -1, which
    /// callers must check for.
    /// </summary>
    public TPoint GetAvailableMapCoord(bool forJumpingCat){
        TPoint ret = new TPoint();
        ret.X = -1; 
        ret.Y = -1;

        List<TPoint> positions = new List<TPoint>();
        positions = GetAvailableMapCoords(forJumpingCat);

        if(positions.Count > 0 ){
            ret = positions[Random.Range(0,positions.Count)];
        }

        return ret;
    }
////////////////////////////////////////////////////////////////
    public List<TPoint> GetAvailableMapCoordsForCats(){
        List<TPoint> positions = new List<TPoint>();

        int[,] aMap = new int[18,18];

        for(int x = 1;x <levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                aMap[x,y] = 1;
                if(Map[x,y].activeSelf && !Objects[x,y].activeSelf && !Objects[x,y].GetComponent<s_Object>().growing && !BossInThisPlace(x,y)){
                    s_Block script = Map[x,y].GetComponent<s_Block>();
                    if (!script.arrow && script.gate == null && script.newcat == null && AvailableFieldsAroundThisCoord(x,y) >= 4){
                        aMap[x,y] = 0;
                    }
                }
            }
        }

        int limit = MovedObjects.Length;

        for(int i = 0; i < limit; i++){
            if(MovedObjects[i].activeSelf){
                TPoint pos = MovedObjects[i].GetComponent<s_MovingObject>().b;
                aMap[pos.X,pos.Y] = 1;
            }
        }

        limit = MovingCats.Count;
        for(int i = 0; i < limit; i++){
            if(MovingCats[i] != null ){
                if(MovingCats[i].activeSelf){
                    aMap[MovingCats[i].GetComponent<s_MovingCat>().b.X,MovingCats[i].GetComponent<s_MovingCat>().b.Y] = 1;  
                }
            }
        }

        limit = JumpingCats.Count;
        for(int i = 0; i < limit; i++){
            if(JumpingCats[i] != null){
                if(JumpingCats[i].activeSelf){
                    aMap[JumpingCats[i].GetComponent<s_JumpingCat>().target.X,JumpingCats[i].GetComponent<s_JumpingCat>().target.Y] = 1;                 
                }
            }
        }

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(aMap[x,y] == 0){
                    positions.Add(F.Point(x,y));
                }
            }
        }

        return positions;
    }

    /// <summary>
    /// Random pick from the cat-safe cells, or (-1,-1) when there are none.
    /// </summary>
    public TPoint GetAvailableMapCoordForCat(){
        TPoint ret = new TPoint();
        ret.X = -1; 
        ret.Y = -1;

        List<TPoint> positions = new List<TPoint>();
        positions = GetAvailableMapCoordsForCats();

        if(positions.Count > 0 ){
            ret = positions[Random.Range(0,positions.Count)];
        }

        return ret;
    }
////////////////////////////////////////////////////////
    public List<TPoint> GetAllBirdsExcludedOneColor(int iExcludedColor){
        List<TPoint> positions = new List<TPoint>();

        for(int x = 1; x < levelwidth - 1; x++){
            for(int y = 1; y < levelheight - 1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 1 && script.kind != iExcludedColor && !script.small && !script.growing){
                        positions.Add(F.Point(x,y));
                    }
                }
            }
        }

        return positions;
    }

    /// <summary>
    /// Counts bounded objects among birds (objType 1) and objType 6; used to keep bounded-bird
    /// spawning under boundedBirds_MaxAtLevel.
    /// </summary>
    public int GetBoundedBirdsCount(){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 1 || script.objType == 6){
                        if(script.bounded) ret++;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Board count of objType 6, used as the current total when capping the crow spawn group.
    /// </summary>
    public int GetCrowsCount(){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 6){
                        ret++;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// val 1 counts unbounded walls, 2 bounded walls and 3 every wall; any other value returns 0.
    /// </summary>
    public int GetWallsCount(int val){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 7){
                        if ( val == 1 && !script.bounded || val == 2 && script.bounded || val == 3){
                            ret++;
                        }
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts keys of color iColor, or of any color when iColor is 0, on the board (objType 2). It
    /// also counts cats whose drop event carries a key of that color.
    /// </summary>
    public int GetKeysCount(int iColor){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 2){
                        if (script.kind == iColor || iColor == 0){
                            ret++;
                        }
                    } else if (script.objType == 5 && script.info.event_name == "event_drop_key") {
                        if (script.info.event_value == iColor || iColor == 0){
                            ret++;
                        }
                    }
                }
            }
        }

        // Falling cats with a key event are counted whatever iColor is.
        int limit = DropedCats.Count;
        for(int i = 0; i < limit; i++){
            if(DropedCats[i] != null){
                s_Droped_Cat script = DropedCats[i].GetComponent<s_Droped_Cat>();
                if (script.info.event_name == "event_drop_key") {
                    ret++;
                }
            }
        }

        return ret;
    }

    public int GetNestlingsCount(){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 3){
                        ret++;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts bonus objects (objType 4) of kind iKind, plus cats set to drop a bonus of that kind.
    /// A cat whose event_value matches, or any drop-bonus cat when iKind is 0, adds one. A board
    /// bonus counts only when its kind equals iKind exactly.
    /// </summary>
    public int GetBonusesCount(int iKind, bool iBonusesInCats){
        int ret = 0;

        for(int x = 1;x < levelwidth-1;x++){
            for(int y = 1; y < levelheight-1; y++){
                if(Objects[x,y].activeSelf){
                    s_Object script = Objects[x,y].GetComponent<s_Object>();
                    if(script.objType == 4){
                        if (script.kind == iKind) ret++;
                    } else if (script.objType == 5 && script.info.event_name == "event_drop_bonus") {
                        if (script.info.event_value == iKind || iKind == 0){
                            ret++;
                        }
                    }
                }
            }
        }

        return ret;
    }


    /*генерим гнёзда в пустые клетки*/
    public int GenerateNewObjects(){
        List<TPoint> positions = new List<TPoint>();
        positions = GetAvailableMapCoords(false);
        int len;
        int prob;
        int count;
        int maxOneTimes;
        int maxOnLevel;

        F.Shuffle(ref positions);

        // Places one egg per free cell up to birdsGenerationCount. For example, with 3 requested
        // and 2 free cells, only 2 eggs are placed.
        len = birdsGenerationCount;
        prob = positions.Count;
        if(prob > 0){
            if(prob > len){
                prob = len;
            }
            for(int i=0; i < prob; i++){
                int color = GetRandomBirdKind();
                s_Object script = Objects[positions[i].X,positions[i].Y].GetComponent<s_Object>();
                // Egg sprite index is color-1 for colors 1 to 6. AnimStage 10 and a zeroed
                // TimeCounter start its appearance animation.
                script.AssignObject(sPrefabs.pBirds_EggSprites[color - 1]);
                script.AnimStage = 10;
                script.TimeCounter = 0;
                Objects[positions[i].X,positions[i].Y].SetActive(true);
                // This assignment compiles only because TPoint is a reference type, so it marks
                // the stored point itself.
                positions[i].X = -1;
            }
        }

        // Removing at i shifts the next item into slot i, so i is stepped back to check that slot
        // again.
        for(int i=0; i < positions.Count; i++){
            if(positions[i].X == -1){
                positions.RemoveAt(i);
                i--;
            }
        }

        prob = boundedBirds_Probability;
        maxOneTimes = boundedBirds_MaxAtOneTime;
        maxOnLevel = boundedBirds_MaxAtLevel;
        len = positions.Count;
        // A stage is skipped when no cells are free, when MaxAtOneTime is 0, or when the board
        // already holds MaxAtLevel or more of this kind.
        if(len >= 1 && maxOneTimes > 0){
            int cntBBirds = GetBoundedBirdsCount();
            if(cntBBirds < maxOnLevel){
                count = 0;
                // Example: MaxAtOneTime 3 with two successful rolls gives count 2. With MaxAtLevel
                // 5 and 4 already on the board, the cap cuts it to 1. It is then cut again to the
                // number of free cells.
                for(int i=0;i < maxOneTimes;i++){
                  if(F.GetRandomProbability(prob,100)) count++;
                }
                if(count > maxOnLevel - cntBBirds){
                   count = maxOnLevel - cntBBirds;
                }
                if(len < count){
                    count = len;
                }
                for(int i=0; i < count; i++){
                    int color = GetRandomBirdKind();
                    s_Object script = Objects[positions[i].X,positions[i].Y].GetComponent<s_Object>();
                    // Bounded birds use idle animations 7 to 12 for colors 1 to 6. They start
                    // small and at zero scale, and these small objects count as empty in
                    // thisCellIsEmpty.
                    script.AssignObject(sPrefabs.pObjects_IdleAnimations[color + 6]);
                    script.small = true;
                    Transform st = script.transform;
                    st.localScale = new Vector2(0,0); // прячем такие объекты
                    script.AnimStage = 10;
                    Objects[positions[i].X,positions[i].Y].SetActive(true);
                    positions[i].X = -1;
                }
            }
        }

        for(int i=0; i < positions.Count; i++){
            if(positions[i].X == -1){
                positions.RemoveAt(i);
                i--;
            }
        }

        prob = crows_Probability;
        maxOneTimes = crows_MaxAtOneTime;
        maxOnLevel = crows_MaxAtLevel;
        len = positions.Count;
        if(len >= 1 && maxOneTimes > 0){
            int cntCrows = GetCrowsCount();
            if(cntCrows < maxOnLevel){
                count = 0;
                for(int i=0;i < maxOneTimes;i++){
                  if(F.GetRandomProbability(prob,100)) count++;
                }
                if(count > maxOnLevel - cntCrows){
                    count = maxOnLevel - cntCrows;
                }
                if(len < count){
                    count = len;
                }
                for(int i=0; i < count; i++){
    				s_Object script = Objects[positions[i].X,positions[i].Y].GetComponent<s_Object>();
    				// Crows take egg sprite 6, the entry after the six bird colors, and get the
    				// same appearance start as the eggs.
    				script.AssignObject(sPrefabs.pBirds_EggSprites[6]);
                    script.AnimStage = 10;
                    script.TimeCounter = 0;
                    Objects[positions[i].X,positions[i].Y].SetActive(true);
    	    		positions[i].X = -1;
                }
            }
        }

        for(int i=0; i < positions.Count; i++){
            if(positions[i].X == -1){
                positions.RemoveAt(i);
                i--;
            }
        }

        prob = walls_1_Probability;
        maxOneTimes = walls_1_MaxAtOneTime;
        maxOnLevel = walls_1_MaxAtLevel;
        len = positions.Count;
        if(len >= 1 && maxOneTimes > 0){
            int cntWalls = GetWallsCount(1);
            if(cntWalls < maxOnLevel){
                count = 0;
                for(int i=0;i < maxOneTimes;i++){
                  if(F.GetRandomProbability(prob,100)) count++;
                }
                if(count > maxOnLevel - cntWalls){
                    count = maxOnLevel - cntWalls;
                }
                if(len < count){
                    count = len;
                }
                for(int i=0; i < count; i++){
                    // The wall sprite depends on location and, for some locations, on which half
                    // of the board the cell is in; unbounded walls are placed first, bounded ones
                    // in the next stage.
                    int wallIndex = GetWallIndex(location, positions[i].X, positions[i].Y, false);
    				s_Object script = Objects[positions[i].X,positions[i].Y].GetComponent<s_Object>();
    				script.AssignObject(sPrefabs.pObjects_IdleAnimations[wallIndex]);
                    script.small = true;
                    Transform st = script.transform;
                    st.localScale = new Vector2(0,0); // прячем такие объекты                    
                    script.AnimStage = 10;
                    Objects[positions[i].X,positions[i].Y].SetActive(true);
    	    		positions[i].X = -1;
                }
            }
        }

        for(int i=0; i < positions.Count; i++){
            if(positions[i].X == -1){
                positions.RemoveAt(i);
                i--;
            }
        }

        prob = walls_2_Probability;
        maxOneTimes = walls_2_MaxAtOneTime;
        maxOnLevel = walls_2_MaxAtLevel;
        len = positions.Count;
        if(len >= 1 && maxOneTimes > 0){
            int cntWalls = GetWallsCount(2);
            if(cntWalls < maxOnLevel){
                count = 0;
                for(int i=0;i < maxOneTimes;i++){
                  if(F.GetRandomProbability(prob,100)) count++;
                }
                if(count > maxOnLevel - cntWalls){
                    count = maxOnLevel - cntWalls;
                }
                if(len < count){
                    count = len;
                }
                for(int i=0; i < count; i++){
                    int wallIndex = GetWallIndex(location, positions[i].X, positions[i].Y, true);
    				s_Object script = Objects[positions[i].X,positions[i].Y].GetComponent<s_Object>();
    				script.AssignObject(sPrefabs.pObjects_IdleAnimations[wallIndex]);
                    script.small = true;
                    Transform st = script.transform;
                    st.localScale = new Vector2(0,0); // прячем такие объекты
                    script.AnimStage = 10;
                    Objects[positions[i].X,positions[i].Y].SetActive(true);
    	    		positions[i].X = -1;
                }
            }
        }

        for(int i=0; i < positions.Count; i++){
            if(positions[i].X == -1){
                positions.RemoveAt(i);
                i--;
            }
        }

        // New objects can complete matches, so a pass without generation removes those before the
        // turn goes on. This does not change the count returned, which comes from the snapshot
        // list.
        DoMatchObjects(false);

        return positions.Count;
    }

    /// <summary>
    /// Spawns cats in three steps. First, unspawned start-of-level cats with a fixed cell. Next,
    /// conditional cats with a fixed cell, checked one by one. Last, conditional cats with no fixed
    /// cell, gathered into a queue and spawned together. Each spawn waits s_Consts.drop_cats_delay
    /// longer than the previous one, so the cats fall one after another.
    /// </summary>
    public void GenerateNewCats(){
        float droped = 0f;
        int moveDelay = 0;

        List<int> needToDropThisCat = new List<int>();

        //на старте уровня роняем нужных котов
        int catsAll = GetCatsCountAll();
        int limit = LevelCats.Count;
        for(int i = 0; i < limit; i++){
            TLevelCat cat;
            cat = new TLevelCat();
            cat = LevelCats[i];

            // A pos.X of -1 means the cat has no fixed cell and is left for the random-cell step.
            if(!cat.droped && cat.cond_name == "cond_start_level" && cat.pos.X != -1){
                cat.droped = true;
                cat.shadow = false;
                CreateCat(cat, droped);
                droped += s_Consts.drop_cats_delay;
            }
            LevelCats[i] = cat;
        }

        // Recounted so cats just created in the first step count toward the cond_less_then limits.
        catsAll = GetCatsCountAll();

        // GetKeysCount(0) counts keys of every color.
        int cntKeysNotYellow = GetKeysCount(0);
        int cntNestlings = GetNestlingsCount();

        int cnt = 0;

        for(int i = 0; i < limit; i++){
            TLevelCat check;
            check = new TLevelCat();
            check = LevelCats[i];

            if(!check.droped){
                int cond_value = check.cond_additional_value;
                if(cond_value == -1) cond_value = 0;
                if(check.pos.X != -1){ //спавн в заранее определённой позиции

                    if((check.cond_name == "cond_less_then" && catsAll + moveDelay < check.cond_value) 
                        || (check.cond_name == "cond_nestlings_less_then_keys" && cntKeysNotYellow < cntNestlings && cntKeysNotYellow < check.cond_value)
                        || (check.cond_name == "cond_wall_and_bombs_less_then" && GetWallsCount(3) >= 1 && GetBonusesCount(1,true) <= 0)
                        || (check.cond_name == "cond_bombs_less_then" && GetBonusesCount(1,true) <= check.cond_value)
                        || (check.cond_name == "cond_chainlightnings_less_then" && GetBonusesCount(3,true) <= check.cond_value)
                        || (check.cond_name == "cond_paints_less_then" && GetBonusesCount(4,true) <= check.cond_value)
                        || (check.cond_name == "cond_hamburgers_less_then" && GetBonusesCount(5,true) <= check.cond_value)
                        || (check.cond_name == "cond_fireworks_less_then" && GetBonusesCount(2,true) <= check.cond_value)){
                        // A fixed-cell cat spawns only when its cell does not already hold a cat.
                        // moveDelay rises with each spawn here, so later cond_less_then checks see
                        // the added cats. Example: limit 3 with 1 cat present lets two fixed cats
                        // spawn (1+0<3 and 1+1<3) and stops the third (1+2<3 is false).
                        if(GetObjectType(LevelCats[i].pos.X, LevelCats[i].pos.Y) != 5){
                            if(!check.infinite) check.droped = true; // если не бесконечные, запоминаем выброс
                            moveDelay++;
                            check.shadow = false;
                            CreateCat(check, droped);
                            droped += s_Consts.drop_cats_delay;
                        }
                    }
                } else { //спавн в случайной позиции
                    // Random-cell cats are only queued here; cnt holds the queue length and is
                    // added to the counts so each later rule sees the cats already queued.
                    if(check.cond_name == "cond_less_then" && catsAll + cnt < check.cond_value){
                        // cond_less_then and cond_nestlings_less_then_keys queue the entry
                        // check.count times; the other conditions queue it once.
                        for(int j = 0; j < check.count; j++){
                            cnt++; needToDropThisCat.Add(i);
                        }
                    } 
                    if(check.cond_name == "cond_nestlings_less_then_keys" && cntKeysNotYellow + cnt < cntNestlings && cntKeysNotYellow + cnt < check.cond_value){
                        for(int j = 0; j < check.count; j++){
                            cnt++; needToDropThisCat.Add(i);
                        }
                    } 
                    if(check.cond_name == "cond_wall_and_bombs_less_then" && GetWallsCount(3) >= 1 && GetBonusesCount(1,true) <= 0){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                    if(check.cond_name == "cond_bombs_less_then" && GetBonusesCount(1,true) <= check.cond_value){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                    if(check.cond_name == "cond_fireworks_less_then" && GetBonusesCount(2,true) <= check.cond_value){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                    if(check.cond_name == "cond_chainlightnings_less_then" && GetBonusesCount(3,true) <= check.cond_value){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                    if(check.cond_name == "cond_paints_less_then" && GetBonusesCount(4,true) <= check.cond_value){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                    if(check.cond_name == "cond_hamburgers_less_then" && GetBonusesCount(5,true) <= check.cond_value){
                        cnt++; needToDropThisCat.Add(i);
                    } 
                }
            }
            LevelCats[i] = check;
        }

        int catsNeedToDrop = cnt;
        // The queue spawns only when every queued cat has a cat-safe cell. With more queued cats
        // than such cells, none spawn this turn. The cell list is used only for its size here.
        if(catsNeedToDrop >= 1){
            catsAll = GetCatsCountAll();
            List<TPoint> positions = new List<TPoint>();
            positions = GetAvailableMapCoordsForCats();

            F.Shuffle(ref positions);

            int len = positions.Count;
            
            if(catsNeedToDrop <= len){
                for(int i = 0; i < catsNeedToDrop; i++){
                    TLevelCat dropThisCat;
                    dropThisCat = new TLevelCat();
                    // The entry is re-read from LevelCats for each queued copy. Each copy gets its
                    // own roll against dropThisCat.random, so an entry queued several times can
                    // spawn more than once in the same turn.
                    dropThisCat = LevelCats[needToDropThisCat[i]];
                    if(F.GetRandomProbability(dropThisCat.random,100)){
                        if(!dropThisCat.infinite) dropThisCat.droped = true; // если не бесконечные, запоминаем выброс
                        CreateCat(dropThisCat, droped);
                        droped += s_Consts.drop_cats_delay;
                    }
                    LevelCats[needToDropThisCat[i]] = dropThisCat;
                }
            }
        }
    }

    /// <summary>
    /// Calls GrowUp on every active object, border cells included, and plays the grow sound once
    /// when there is at least one.
    /// </summary>
    public void GrowUpObjects(){
        bool PlaySnd = false;
        for(int x = 0;x < levelwidth;x++){
            for(int y = 0; y < levelheight; y++){
                if(Objects[x,y].activeSelf){
                    Objects[x,y].GetComponent<s_Object>().GrowUp();
                    PlaySnd = true;
                }
            }
        }

        if(PlaySnd){
            s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_growup);
        }
    }

    /// <summary>
    /// lc.kind is 1-based into the drop-animation prefabs. The new cat is created at this
    /// component's position and gets the spawn delay from the caller.
    /// </summary>
    public void CreateCat(TLevelCat lc, float delay){
    	GameObject temp_object = Instantiate((GameObject)sPrefabs.rCats_DropAnimations[lc.kind-1],transform.position, Quaternion.identity) as GameObject;
        temp_object.GetComponent<s_Droped_Cat>().CreateCat(lc,delay);

        // добавляем котика где-нибудь, где он свободен
        int limit = DropedCats.Count;
        bool placed = false;

        // Reuses the first null slot, which includes destroyed cats, so the list does not keep
        // growing.
        for(int i = 0; i < limit; i++){
            if(DropedCats[i] == null){
                DropedCats[i] = temp_object;
                placed = true;
                break;
            }
        }

        if(!placed){
            DropedCats.Add(temp_object);
        }
    }

    /// <summary>
    /// Advances every falling cat once per turn.
    /// </summary>
    public void DropAllCats(){
        int limit = DropedCats.Count;

        for(int i = 0; i < limit; i++){
            if(DropedCats[i] != null){
                DropedCats[i].GetComponent<s_Droped_Cat>().UpdateCat();
            }
        }
    }

    /// <summary>
    /// Kills each matched cell with the group's color. For a combo task, it notes whether any group
    /// matched the target color.
    /// </summary>
    public void KillObjects(List<TObjectsMatchedGroups> iGroups, bool checkCombo){
        int limit1 = iGroups.Count;
        bool thisIsCombo = false;

        for(int j = 0; j < limit1; j++){

            int limit2 = iGroups[j].Group.Count;

            for(int i = 0;i < limit2;i++){
                int x = iGroups[j].Group[i].pX;
                int y = iGroups[j].Group[i].pY;
    			Objects[x,y].GetComponent<s_Object>().Kill("simple", iGroups[j].groupColor);
            }

            if(taskIndex == TTask.Combo){
                if(iGroups[j].groupColor == taskAdditionalValue){
                    thisIsCombo = true;
                }
            }
        }

        // When asked, the target color's streak goes up by one after a qualifying match and goes
        // back to 0 after any other match; taskAdditionalValue must then be a valid 1-based index
        // into birdsCombos.
        if(checkCombo){
            if(thisIsCombo){
                s_Player.birdsCombos[taskAdditionalValue-1]++;
            } else {
                s_Player.birdsCombos[taskAdditionalValue-1] = 0; /*обнуляемся*/
            }
        }

    }

    /// <summary>
    /// Weighted draw over birdsGenerationColor. The cumulative bands for weights {2,0,3,0,0,5} are
    /// [0,2), [2,2), [2,5), [5,5), [5,5) and [5,10). A roll of 4 falls in the third band and gives
    /// color 3, and bands with zero width never match.
    /// </summary>
    public int GetRandomBirdKind(){
    	int ret;
        ret = Random.Range(1,7);

        TLine[] group = new TLine[6];
        int prob = 0;
        for(int i = 0; i < 6; i++){
            group[i] = new TLine();
            group[i].A = prob;
            prob += birdsGenerationColor[i];
            group[i].B = prob;
        }
        // If all weights are 0, prob is 0 and Random.Range(0,0) returns 0. No band matches, so the
        // uniform color picked first is returned.
        int rnd = Random.Range(0,prob); //! чтобы было точно так, как надо(!!) у нас group[2].B = prob, значит значение prob ОТКИДЫВАЕМ(!!!!!!!)

        for(int i = 0; i < 6; i++){
            if(rnd >= group[i].A && rnd < group[i].B){
                return i+1;
            }
        }

        return ret;
    }

    /// <summary>
    /// Maps a world position to the active interior cell whose position is nearest by |dx|+|dy|.
    /// Ties keep the first cell in column order. When no cell is active only X is set to -1.
    /// </summary>
    public TPoint GetLevelClick(Vector3 pos){
        TPoint ret = new TPoint();
        ret.X = -1;
        int len1 = levelwidth - 1;
        int len2 = levelheight - 1;
        float cat = 0f;

        float cap1 = 7777;
        for(int x = 1; x < len1; x++){
            for(int y = 1; y < len2; y++){
                if(Map[x,y].activeSelf){
                    cat = Mathf.Abs(Map[x,y].transform.position.x - pos.x) + Mathf.Abs(Map[x,y].transform.position.y - pos.y);
                    if(cat < cap1){
                       cap1 = cat;
                       ret.X = x;
                       ret.Y = y;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the objType in a cell, or -1 for an empty cell or when either coordinate is -1;
    /// other out-of-range values are not checked.
    /// </summary>
    public int GetObjectType(int x, int y){
        int ret = -1;
        
        if(x != -1 && y != -1){
            s_Object script = Objects[x,y].GetComponent<s_Object>();

            if(Objects[x,y].activeSelf){
                ret = script.objType;
            }
        }

        return ret;
    }

    /// <summary>
    /// Picks a random active, non-boss neighbour with no object. Arrows, gates and cells that
    /// something is heading to are not checked, unlike GetRandomEmptyDirectionAround.
    /// </summary>
    public TPoint GetRandomEmptyPointAround(int iX, int iY){
        TPoint ret = F.Point(-1,-1);
 
        List<TPoint> list = new List<TPoint>();

        for(int i = 0;i < 4;i++){
            if(Map[iX + F.dir[i].X, iY + F.dir[i].Y].activeSelf && !BossInThisPlace(iX + F.dir[i].X, iY + F.dir[i].Y) ){
                GameObject go = Objects[iX + F.dir[i].X, iY + F.dir[i].Y];
                if(!go.activeSelf){
                    list.Add(F.Point(iX + F.dir[i].X, iY + F.dir[i].Y));
                }
            }
        }

        if(list.Count > 0){
            ret = list[Random.Range(0, list.Count)];
        }

        return ret;
    }

    /// <summary>
    /// Returns a random index 0 to 3 into F.dir for a free neighbour, or -1. An arrow cell is
    /// allowed only when its kind equals the direction index plus 1. So entering a cell along its
    /// arrow is allowed, and entering against it is not.
    /// </summary>
    public int GetRandomEmptyDirectionAround(int iX, int iY){
        int ret = -1;
 
        List<int> list = new List<int>();

        for(int i = 0;i < 4;i++){
            if(Map[iX + F.dir[i].X, iY + F.dir[i].Y].activeSelf && !BossInThisPlace(iX + F.dir[i].X, iY + F.dir[i].Y)){
                s_Block script = Map[iX + F.dir[i].X, iY + F.dir[i].Y].GetComponent<s_Block>();
                if(script.gate == null && script.newcat == null){
                    if(!script.arrow || (script.arrow && script.kind == i + 1)){
                        GameObject go = Objects[iX + F.dir[i].X, iY + F.dir[i].Y];
                        if(!go.activeSelf && NoOneMoveToThisPlace(iX + F.dir[i].X, iY + F.dir[i].Y)){
                            list.Add(i);
                        }
                    }
                }
            }
        }
        if(list.Count > 0){
            ret = list[Random.Range(0, list.Count)];
        }

        return ret;
    }

    /// <summary>
    /// Combines the three destination checks: pooled slots, walking cats and jumping cats. break
    /// leaves only the current loop, but once ret is false it stays false.
    /// </summary>
    public bool NoOneMoveToThisPlace(int iX, int iY){
        bool ret = true;
        int limit = MovedObjects.Length;
        for(int i = 0;i < limit;i++){
            if(MovedObjects[i].activeSelf){
                s_MovingObject script = MovedObjects[i].GetComponent<s_MovingObject>();
                if(script.b.X == iX && script.b.Y == iY)
                {
                    ret = false;
                    break;
                }
            }
        }
        limit = MovingCats.Count;
        for(int i = 0;i < limit;i++){
            if(MovingCats[i] != null){
                if(MovingCats[i].activeSelf){
                    s_MovingCat script = MovingCats[i].GetComponent<s_MovingCat>();
                    if(script.b.X == iX && script.b.Y == iY)
                    {
                        ret = false;
                        break;
                    }
                }
            }
        }
        limit = JumpingCats.Count;
        for(int i = 0;i < limit;i++){
            if(JumpingCats[i] != null){
                if(JumpingCats[i].activeSelf){
                    s_JumpingCat script = JumpingCats[i].GetComponent<s_JumpingCat>();
                    if(script.target.X == iX && script.target.Y == iY)
                    {
                        ret = false;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    public int GetWallIndex(int loc, int iX, int iY, bool iBounded){
        // Locations without a case, such as 3 and 6, fall back to the house walls.
        int ret = iBounded ? 35 : 34; // если что-то идёт не так - по умолчанию используем эту спрайт-анимацию
        switch (loc){
            case 1 :{ // jungle
                if(!iBounded) {
                    // Jungle and desert use one sprite for columns up to 8 and another for columns
                    // past 8.
                    if(iX <= 8) ret = 30;
                    else ret = 31;
                } else {
                    if(iX <= 8) ret = 32;
                    else ret = 33;
                } break;
            }
            case 2 :{ //house
                if(!iBounded){
                    ret = 34;
                } else {
                    ret = 35;  
                } break;     
            }
            case 4 :{ //zoo
                if(!iBounded){
                    ret = 36;
                } else {
                    ret = 37;  
                } break;     
            }
            case 5 :{ //desert
                if(!iBounded){
                    if(iX <= 8) ret = 38;
                    else ret = 39;
                } else {
                    if(iX <= 8) ret = 40;
                    else ret = 41;
                } break;
            }
            case 7 :{ //НЛО
                if(!iBounded){
                    ret = 42;
                } else {
                    ret = 43;  
                } break;     
            }
            case 8 :{ //dock
                if(!iBounded){
                    ret = 44;
                } else {
                    ret = 45;  
                } break;     
            }
            case 9 :{ //garden
                if(!iBounded){
                    ret = 46;
                } else {
                    ret = 47;  
                } break;     
            }
            case 10 :{ //space station
                if(!iBounded){
                    ret = 48;
                } else {
                    ret = 49;  
                } break;     
            }
            case 11 :{ //chateau
                if(!iBounded){
                    ret = 50;
                } else {
                    ret = 51;  
                } break;     
            }
            case 12 :{ //beach
                if(!iBounded){
                    ret = 52;
                } else {
                    ret = 53;  
                } break;     
            }
        }
        return ret;
    }
 
    /// <summary>
    /// Number of pool slots currently animating.
    /// </summary>
    public int GetMovedObjectsCount(){
        int ret = 0;
        int lim = MovedObjects.Length;
        
        for(int i = 0; i < lim;i++){
            if(MovedObjects[i].activeSelf){
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Counts cats on the board plus cats still falling. The falling ones are included so that
    /// spawn limits do not let extra cats through while others are in the air.
    /// </summary>
    public int GetCatsCountAll(){
    	int ret = 0;
    	for(int x = 1;x < levelwidth - 1;x++){
            for(int y = 1; y < levelheight - 1; y++){
            	if(Objects[x,y].activeSelf){
            		s_Object script = Objects[x,y].GetComponent<s_Object>();
            		if(script.objType == 5){
	            		ret++;
	            	}
		        }
    	    }
        }

        int limit = DropedCats.Count;

        for(int i = 0; i < limit; i++){
            if(DropedCats[i] != null){
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// True for boss_pos and the cell to its right, and only while boss is set.
    /// </summary>
    public bool BossInThisPlace(int iX, int iY){
        bool ret = false;
        if(boss){
            if( (iX == boss_pos.X && iY == boss_pos.Y) || (iX == boss_pos.X + 1 && iY == boss_pos.Y) ){
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// A cell counts as empty when it has no object, or only a small one, and is not under the
    /// boss.
    /// </summary>
    private bool thisCellIsEmpty(int iX, int iY){
        bool ret = true;
        if(Objects[iX, iY].activeSelf){
            s_Object script = Objects[iX, iY].GetComponent<s_Object>();
            if(!script.small) ret = false;
        }
        if(BossInThisPlace(iX, iY)) ret = false;
        return ret;
    }

    public int GetLevelCleanness(){
        int ret = 0;
        int cnt_movable = 0;
        for(int x = 1;x < levelwidth - 1;x++){
            for(int y = 1; y < levelheight - 1; y++){
                // Counts active interior cells as the total and cells that thisCellIsEmpty reports
                // as not empty as taken.
                if(Map[x,y].activeSelf){
                    ret++;
        			if(!thisCellIsEmpty(x,y) ){
        				cnt_movable++;
        			}
    		    }
		    }
        }
        // Percentage of active cells not taken by a full-size object or the boss. Example: 40
        // active cells with 10 taken gives 100 - 1000/40 = 75. Integer division rounds the taken
        // share down, so the result rounds up. A board with nothing on it returns 100; one with no
        // active cells returns 0.
        if(ret != 0) return 100 - (100*cnt_movable/ret);
        else return 0;
    }

    /// <summary>
    /// Moves to the next entry once the playing clip's time reaches the current entry's duration.
    /// Example: 3 entries with entry 2 playing gives (2+1)%3 = 0. levelMusic must not be empty
    /// here.
    /// </summary>
    public void UpdateLevelMusic(){
        if(s_Audio.instance.music.music[s_Audio.instance.music.index].time >= levelMusic[s_Audio.instance.levelNowPlayingTrack].duration){
            int limit = levelMusic.Count;
            s_Audio.instance.levelNowPlayingTrack = (s_Audio.instance.levelNowPlayingTrack+1)%limit;
            s_Audio.instance.ChangeMusic(s_Audio.instance.music_tracks.music_game[levelMusic[s_Audio.instance.levelNowPlayingTrack].index-1]);
        }
    }
}
