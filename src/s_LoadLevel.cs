/*
 * Builds the current level from its XML resource. Load reads the Level root, copies its Settings
 * into the shared s_Level component and fills two width-by-height grids, one of tile codes and one
 * of object codes, then turns those grids into scene objects. The steps run in a fixed order:
 * ClearLevelData, parsing, UpdateMap, UpdateObjects, then slevel.GenerateNewObjects and
 * slevel.GenerateNewCats, so the generators run only after both grids are applied. UpdateMap and
 * UpdateObjects replace entries of slevel.Map and slevel.Objects in place and parent new objects
 * under levContainer. UpdateObjects also counts nestlings into s_Player and places the boss when
 * Settings declared one.
 */
using UnityEngine;
using System;
using System.Xml;
using UnityEngine.UI;
using System.Collections.Generic;

public class s_LoadLevel : MonoBehaviour
{
    /// <summary>
    /// Overwritten on every Load with the file found for s_Player.level, so any Inspector value is
    /// replaced.
    /// </summary>
    public TextAsset tLevelAsset;
    public s_Level slevel;
    public s_GenerateMapStructure sGMS;
    public s_Prefabs sPrefabs;
    public GameObject levContainer;

    /// <summary>
    /// Resets the two values that Load otherwise only sets or increments. Load sets boss only when
    /// a Boss node exists, and UpdateObjects only increments nestlings_left. The levelMusic and
    /// LevelCats lists are not touched here; Load only adds to them.
    /// </summary>
    void ClearLevelData()
    {
        slevel.boss = false;
        s_Player.nestlings_left = 0;
    }

    public void Load()
    {
        ClearLevelData();

        // s_Player.level is 1-based, so level 1 reads cLevels[0] and loads
        // "tData/Levels/location_1/Level_1_1". When no TextAsset exists at that path, the cast
        // leaves null and reading its text below throws.
        tLevelAsset = Resources.Load("tData/Levels/" + s_Levels_data.cLevels[s_Player.level - 1]) as TextAsset;

        int lw = slevel.levelwidth;
        int lh = slevel.levelheight;
        // Both grids are indexed [x, y], column first. Cells the XML does not fill stay 0, and
        // both update methods later hide cells with code 0.
        int[,] map = new int[lw, lh];
        int[,] objs = new int[lw, lh];

        XmlDocument doc = new XmlDocument();
        // With no resolver set, LoadXml does not fetch external DTDs or entities that the file
        // references.
        doc.XmlResolver = null;
        doc.LoadXml(tLevelAsset.text);
        // Only a top-level node named Level is used, so the XML declaration and any other root
        // nodes are skipped. If there is no Level node, nothing is built.
        foreach (XmlNode root in doc.ChildNodes)
        {
            if (root.Name == "Level")
            {
                // Main level node
                for (int j = 0; j < root.ChildNodes.Count; j++)
                {
                    // Settings, map and objects are matched by exact, case-sensitive name and may
                    // come in any order. Other child names are ignored.
                    if (root.ChildNodes[j].Name == "Settings")
                    {
                        // Parse Data and Settings

                        // Mission
                        {
                            int len = root.ChildNodes[j].ChildNodes.Count;
                            for (int i = 0; i < len; i++)
                            {
                                XmlNode l = root.ChildNodes[j].ChildNodes[i];
                                if (l.Name == "Mission")
                                {
                                    // Mission Kind
                                    string GetString = F.TryParseString(l.Attributes["Name"], "mission_nestlings");
                                    // A name other than the two cases below leaves slevel.mission
                                    // as it was.
                                    switch (GetString)
                                    {
                                        case "mission_nestlings":
                                            slevel.mission = TMission.mission_nestlings;
                                            break;
                                        case "mission_boss_1":
                                            slevel.mission = TMission.mission_boss_1;
                                            break;
                                    }
                                }
                                else if (l.Name == "Task")
                                {
                                    // Task Kind
                                    slevel.taskIndex = (TTask)F.TryParseInt(l.Attributes["Index"], 2);

                                    // Task Value
                                    slevel.taskValue = F.TryParseInt(l.Attributes["Value"], 1);

                                    // Task Additional Value
                                    slevel.taskAdditionalValue = F.TryParseInt(l.Attributes["AdditionalValue"], 0);
                                }
                                else if (l.Name == "Music")
                                {
                                    int len2 = l.ChildNodes.Count;
                                    // Every child of Music, whatever its name, appends one
                                    // TLevelMusic, so the list keeps the XML order.
                                    for (int i2 = 0; i2 < len2; i2++)
                                    {
                                        XmlNode l2 = l.ChildNodes[i2];

                                        TLevelMusic music = new TLevelMusic();
                                        music.index = F.TryParseInt(l2.Attributes["index"], 1);
                                        music.duration = F.TryParseInt(l2.Attributes["duration"], 60);
                                        slevel.levelMusic.Add(music);
                                    }
                                }
                                else if (l.Name == "Birds")
                                {
                                    slevel.birdsGenerationCount = F.TryParseInt(l.Attributes["GenerateCount"], 5);
                                    // Kinds is read straight from the attribute collection, so a
                                    // Birds node without it throws a NullReferenceException.
                                    // UpdateObjects later reads entries 0 to 5 of this array for
                                    // object codes 98 and 99; a value above 0 allows that bird
                                    // kind.
                                    int[] GetKinds = F.StrToArrayOfInteger(l.Attributes["Kinds"].Value);
                                    slevel.birdsGenerationColor = GetKinds;
                                }
                                else if (l.Name == "BoundedBirds")
                                {
                                    slevel.boundedBirds_Probability = F.TryParseInt(l.Attributes["Probability"], 0);
                                    slevel.boundedBirds_MaxAtOneTime = F.TryParseInt(l.Attributes["MaxAtOneTime"], 0);
                                    slevel.boundedBirds_MaxAtLevel = F.TryParseInt(l.Attributes["MaxAtLevel"], 0);
                                }
                                else if (l.Name == "Crows")
                                {
                                    slevel.crows_Probability = F.TryParseInt(l.Attributes["Probability"], 0);
                                    slevel.crows_MaxAtOneTime = F.TryParseInt(l.Attributes["MaxAtOneTime"], 0);
                                    slevel.crows_MaxAtLevel = F.TryParseInt(l.Attributes["MaxAtLevel"], 0);
                                }
                                else if (l.Name == "Walls_1")
                                {
                                    slevel.walls_1_Probability = F.TryParseInt(l.Attributes["Probability"], 0);
                                    slevel.walls_1_MaxAtOneTime = F.TryParseInt(l.Attributes["MaxAtOneTime"], 0);
                                    slevel.walls_1_MaxAtLevel = F.TryParseInt(l.Attributes["MaxAtLevel"], 0);
                                }
                                else if (l.Name == "Walls_2")
                                {
                                    slevel.walls_2_Probability = F.TryParseInt(l.Attributes["Probability"], 0);
                                    slevel.walls_2_MaxAtOneTime = F.TryParseInt(l.Attributes["MaxAtOneTime"], 0);
                                    slevel.walls_2_MaxAtLevel = F.TryParseInt(l.Attributes["MaxAtLevel"], 0);
                                }
                                else if (l.Name == "BirdsCanMoveOnGates")
                                {
                                    slevel.BirdsCanMoveOnGates = F.TryParseBool(l.Attributes["Value"], true);
                                }
                                else if (l.Name == "MultiplyMovesAbility")
                                {
                                    slevel.MultiplyMovesAbility = F.TryParseBool(l.Attributes["Value"], true);
                                }
                                else if (l.Name == "Boss")
                                {
                                    // The boss flag stays true for the rest of Load. UpdateObjects
                                    // then puts the boss prefab at boss_pos, replacing whatever
                                    // the objects grid held in that cell.
                                    slevel.boss = true;
                                    slevel.boss_health = F.TryParseInt(l.Attributes["Health"], 1);
                                    slevel.boss_pos = F.Point(F.TryParseInt(l.Attributes["X"], 1), F.TryParseInt(l.Attributes["Y"], 1));
                                }

                                // This is a plain if rather than part of the else-if chain, but
                                // because the node names differ, only one branch still runs per
                                // node.
                                if (l.Name == "Cats")
                                {
                                    int len2 = l.ChildNodes.Count;
                                    for (int i2 = 0; i2 < len2; i2++)
                                    {
                                        XmlNode l2 = l.ChildNodes[i2];

                                        // Each child of Cats becomes one TLevelCat, appended in
                                        // XML order, and droped always starts false.
                                        TLevelCat cat = new TLevelCat();

                                        cat.kind = F.TryParseInt(l2.Attributes["Kind"], 1);
                                        cat.count = F.TryParseInt(l2.Attributes["Count"], 1);
                                        cat.droped = false;
                                        cat.shadow = F.TryParseBool(l2.Attributes["Shadow"], true);
                                        cat.infinite = F.TryParseBool(l2.Attributes["Infinite"], false);
                                        cat.random = F.TryParseInt(l2.Attributes["Random"], 100);

                                        int len3 = l2.ChildNodes.Count;
                                        for (int i3 = 0; i3 < len3; i3++)
                                        {
                                            XmlNode l3 = l2.ChildNodes[i3];

                                            // Pos, Conditions and Event may come in any order. If
                                            // one appears twice, the later one overwrites the
                                            // earlier values.
                                            if (l3.Name == "Pos")
                                            {
                                                cat.pos = F.Point(F.TryParseInt(l3.Attributes["X"], -1), F.TryParseInt(l3.Attributes["Y"], -1));
                                            }
                                            if (l3.Name == "Conditions")
                                            {
                                                cat.cond_name = F.TryParseString(l3.Attributes["Name"], string.Empty);
                                                cat.cond_value = F.TryParseInt(l3.Attributes["Value"], -1);
                                                cat.cond_additional_value = F.TryParseInt(l3.Attributes["Additional_Value"], -1);
                                            }
                                            if (l3.Name == "Event")
                                            {
                                                cat.event_name = F.TryParseString(l3.Attributes["Name"], string.Empty);
                                                cat.event_value = F.TryParseInt(l3.Attributes["Value"], -1);
                                            }
                                        }

                                        slevel.LevelCats.Add(cat);
                                    }
                                }

                            }
                        }
                    }

                    // The map node needs at least levelheight row children, each with a value
                    // attribute of at least levelwidth numbers. Row i fills map[k, i] for every
                    // column k; extra rows or numbers are ignored.
                    if (root.ChildNodes[j].Name == "map")
                    {
                        // Get MAP //
                        for (int i = 0; i < lh; i++)
                        {
                            XmlNode x = root.ChildNodes[j].ChildNodes[i];
                            int[] arr_d = F.StrToArrayOfInteger(x.Attributes["value"].Value);

                            for (int k = 0; k < lw; k++)
                            {
                                map[k, i] = arr_d[k];
                            }
                        }
                    }

                    // Object rows are read exactly like map rows, but into objs.
                    if (root.ChildNodes[j].Name == "objects")
                    {
                        // Get OBJECTS //
                        for (int i = 0; i < lh; i++)
                        {
                            XmlNode x = root.ChildNodes[j].ChildNodes[i];
                            int[] arr_d = F.StrToArrayOfInteger(x.Attributes["value"].Value);

                            for (int k = 0; k < lw; k++)
                            {
                                objs[k, i] = arr_d[k];
                            }
                        }
                    }
                }

                // These calls sit inside the Level branch, so they run only after every child of
                // the Level node has been parsed.
                UpdateMap(map);
                UpdateObjects(objs);
                slevel.GenerateNewObjects();
                slevel.GenerateNewCats();
            }
        }
    }

    /// <summary>
    /// Every cell on the outer border is hidden whatever its code, and so is every cell with code
    /// 0. Other cells are shown and then changed by code: 1 or 2 on the river template gets a
    /// random ground piece, 21 to 24 becomes an arrow tile, and 31 to 49 gets a gate child. Cells
    /// with any other code keep the existing tile unchanged.
    /// </summary>
    void UpdateMap(int[,] m)
    {
        int w = slevel.levelwidth;
        int h = slevel.levelheight;

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                if (m[i, j] == 0 || i == 0 || i == w - 1 || j == 0 || j == h - 1)
                {
                    slevel.Map[i, j].SetActive(false);
                }
                else
                {
                    slevel.Map[i, j].SetActive(true);

                    // show random wood grounds
                    if (slevel.template == "river" && m[i, j] >= 1 && m[i, j] <= 2)
                    {
                        int rnd_kind = 0;

                        if (m[i, j] == 1)
                        {
                            int modulo = 4;
                            // Code 1 picks a checkerboard half of templates 0 to 3. Random.Range
                            // with integers excludes its upper bound, so an even i + j gives 0 or
                            // 1 and an odd sum gives 2 or 3. For example, i = 2 and j = 3 sum to
                            // 5, so the kind is 2 or 3.
                            rnd_kind = ((i + j) % 2) * (modulo / 2) + UnityEngine.Random.Range(0, modulo / 2);
                        }
                        else
                        {
                            // With integer arguments this gives 4, 5 or 6.
                            rnd_kind = UnityEngine.Random.Range(4, 7);
                        }

                        Transform tr = slevel.Map[i, j].transform;
                        s_Block block = slevel.Map[i, j].GetComponent<s_Block>();
                        int sortingOrder = slevel.Map[i, j].GetComponent<SpriteRenderer>().sortingOrder;
                        // Destroy takes effect only at the end of the frame, so tr and block can
                        // still be read for the copy below.
                        Destroy(slevel.Map[i, j]);

                        slevel.Map[i, j] = Instantiate(sGMS.GroundTemplate[rnd_kind], tr.position, Quaternion.identity) as GameObject;
                        slevel.Map[i, j].transform.parent = levContainer.transform;

                        s_Block block2 = slevel.Map[i, j].GetComponent<s_Block>();
                        // Copying kind, pX, pY, startPos and animCounter gives the new ground tile
                        // the same grid identity and animation state as the tile it replaces.
                        block2.kind = block.kind;
                        block2.pX = block.pX;
                        block2.pY = block.pY;
                        block2.startPos = block.startPos;
                        block2.animCounter = block.animCounter;

                        slevel.Map[i, j].GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
                        // The light sprite sits one sorting step above the tile and the optional
                        // effect two steps above, so both draw over the ground.
                        block2.lightSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 1;

                        if (block2.fx != null)
                        {
                            block2.fx.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 2;
                        }
                    }

                    // Arrows Section //
                    if (m[i, j] >= 21 && m[i, j] <= 24)
                    {
                        // скопируем данные с предыдущего фона
                        Transform tr = slevel.Map[i, j].transform;
                        int sortingOrder = slevel.Map[i, j].GetComponent<SpriteRenderer>().sortingOrder;
                        Destroy(slevel.Map[i, j]);

                        // Codes 21 to 24 map to arrow templates 0 to 3 and to block kinds 1 to 4.
                        // Code 23, for example, uses ArrowsTemplate[2] and kind 3.
                        slevel.Map[i, j] = Instantiate(sGMS.ArrowsTemplate[m[i, j] - 1 - 20], tr.position, Quaternion.identity) as GameObject;
                        slevel.Map[i, j].transform.parent = levContainer.transform;

                        s_Block block = slevel.Map[i, j].GetComponent<s_Block>();
                        block.kind = m[i, j] - 20;
                        block.pX = i;
                        block.pY = j;
                        // startPos is taken after re-parenting, so it is relative to levContainer;
                        // assigning parent keeps the world position.
                        block.startPos = slevel.Map[i, j].transform.localPosition;

                        slevel.Map[i, j].GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
                        block.lightSprite.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder + 1;
                    }
                    // Gates Section //
                    else if (m[i, j] >= 31 && m[i, j] <= 49)
                    {
                        Transform tr = slevel.Map[i, j].transform;
                        int sorting_order = slevel.Map[i, j].GetComponent<SpriteRenderer>().sortingOrder;

                        // Unlike an arrow, the tile is kept and the gate is added as its child, so
                        // the gate moves and hides with the tile.
                        GameObject gate = Instantiate(sPrefabs.pObjects_IdleAnimations[20], tr.position, Quaternion.identity) as GameObject;
                        gate.transform.parent = slevel.Map[i, j].transform;
                        
                        // The gate's order sits in a band above 1000 derived from the tile's
                        // order. A tile at order 5 gives 1000 + 20 - 2 = 1018.
                        gate.GetComponent<SpriteRenderer>().sortingOrder = (1000 + sorting_order * 4) - 2;
                        gate.name = "gate";
                        gate.SetActive(true);

                        // The ones digit becomes the first argument: codes 31 to 39 pass 1 to 9
                        // with true, and codes 41 to 49 pass 1 to 9 with false.
                        if (m[i, j] >= 31 && m[i, j] <= 39)
                        {
                            gate.GetComponent<s_Gate>().CreateGate(m[i, j] - 30, true, i, j);
                        }
                        else
                            if (m[i, j] >= 41 && m[i, j] <= 49)
                        {
                            gate.GetComponent<s_Gate>().CreateGate(m[i, j] - 40, false, i, j);
                        }

                        slevel.Map[i, j].GetComponent<s_Block>().gate = gate;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns object codes into prefabs on the existing slevel.Objects entries. Every cell first
    /// gets prefab 1 and its grid coordinates, including cells then hidden because they are on the
    /// border or have code 0. Each remaining cell gets a prefab index from its code and a random
    /// animation speed, and is then shown. Nestlings are rebuilt and counted, and the boss is
    /// placed last.
    /// </summary>
    void UpdateObjects(int[,] objs)
    {
        int w = slevel.levelwidth;
        int h = slevel.levelheight;

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                GameObject prefab = sPrefabs.pObjects_IdleAnimations[1];

                s_Object obj = slevel.Objects[i, j].GetComponent<s_Object>();
                obj.AssignObject(prefab);

                obj.pX = i;
                obj.pY = j;

                if (objs[i, j] == 0 || i == 0 || i == w - 1 || j == 0 || j == h - 1)
                {
                    slevel.Objects[i, j].SetActive(false);
                }
                else
                {
                    // DEFAULT //
                    int OriginalArrayIndex = objs[i, j];
                    // Maps each code to a prefab index: 1 to 6 keep their value, 11 to 16 become 7
                    // to 12, 9 becomes 18, and 19 stays 19. Codes 51 and 52 ask GetWallIndex, 41
                    // to 45 become 25 to 29, and 71 becomes 0. Codes 61 to 63 become 21 to 23, 21
                    // to 25 become 13 to 17, and any other code keeps the default 1.
                    int ar_index = 1;

                    // Birds //
                    if (OriginalArrayIndex >= 1 && OriginalArrayIndex <= 6)
                    {
                        ar_index = OriginalArrayIndex;
                    }
                    // Ducks
                    else if (OriginalArrayIndex >= 11 && OriginalArrayIndex <= 16)
                    {
                        ar_index = OriginalArrayIndex - 4;
                    }
                    else if (OriginalArrayIndex == 9)
                    {
                        ar_index = 18;
                    }
                    else if (OriginalArrayIndex == 19)
                    {
                        ar_index = 19;
                    }
                    else if (OriginalArrayIndex == 51)
                    {
                        ar_index = slevel.GetWallIndex(slevel.location, i, j, false);
                    }
                    else if (OriginalArrayIndex == 52)
                    {
                        ar_index = slevel.GetWallIndex(slevel.location, i, j, true);
                    }
                    else if (OriginalArrayIndex >= 41 && OriginalArrayIndex <= 45)
                    {
                        ar_index = OriginalArrayIndex - 16;
                    }

                    // Randomize (99) random rainforest bird with restrictioned position near other ones
                    if (OriginalArrayIndex == 99 || OriginalArrayIndex == 98)
                    {
                        // Builds the list of allowed bird kinds 1 to 6 that no orthogonal
                        // neighbour already holds, either as a bird (qi) or as a duck (qi + 10).
                        // The neighbour indices cannot leave the grid because border cells were
                        // hidden above. For example, with allowed colours {1,1,1,0,0,0} and
                        // neighbours holding 2 and 13, only kind 1 remains.
                        List<int> l_closedKinds = new List<int>();
                        // Check the nearest colors
                        for (int qi = 1; qi <= 6; qi++)
                        {
                            if (slevel.birdsGenerationColor[qi - 1] > 0)
                            {
                                if (objs[i, j - 1] != qi && objs[i + 1, j] != qi && objs[i, j + 1] != qi && objs[i - 1, j] != qi
                                    && objs[i, j - 1] != qi + 10 && objs[i + 1, j] != qi + 10 && objs[i, j + 1] != qi + 10 && objs[i - 1, j] != qi + 10)
                                {

                                    // Bird kind is ok
                                    l_closedKinds.Add(qi);
                                }
                            }
                        }

                        if (l_closedKinds.Count > 0)
                        {
                            ar_index = l_closedKinds[UnityEngine.Random.Range(0, l_closedKinds.Count)];
                        }
                        else
                        {
                            // When every allowed kind is blocked by a neighbour, GetRandomBirdKind
                            // picks the kind without the neighbour rule.
                            ar_index = slevel.GetRandomBirdKind();
                        }
                        // Writing the chosen kind back lets cells scanned later, at larger j in
                        // this column and in later columns, see it as a neighbour instead of 98 or
                        // 99. A duck made from 98 is stored as its bird kind, which the neighbour
                        // test also matches.
                        objs[i, j] = ar_index;

                        if (OriginalArrayIndex == 98)
                        {
                            // Code 98 turns bird kind k into duck index k + 6, the same index that
                            // code 10 + k reaches: kind 3 gives 9, just as code 13 does.
                            ar_index += 6;
                        }
                    }
                    else if (OriginalArrayIndex == 71)
                    {
                        ar_index = 0;
                    }
                    else if (OriginalArrayIndex >= 61 && OriginalArrayIndex <= 63)
                    {
                        ar_index = OriginalArrayIndex - 40;
                    }
                    else if (OriginalArrayIndex >= 21 && OriginalArrayIndex <= 25)
                    {
                        ar_index = OriginalArrayIndex - 8;
                    }

                    prefab = sPrefabs.pObjects_IdleAnimations[ar_index];
                    obj.AssignObject(prefab);

                    // Random.Range with floats includes both ends, so speeds fall between 0.9 and
                    // 1.1.
                    obj.GetComponent<Animator>().speed = 0.9f + UnityEngine.Random.Range(0f, 0.2f);

                    // Nestlings //
                    if (obj.objType == 3)
                    {
                        // nestlings_max tracks the running count, so after the scan it equals the
                        // number of nestlings on the level. ClearLevelData zeroed the count before
                        // the scan.
                        s_Player.nestlings_left++;
                        s_Player.nestlings_max = s_Player.nestlings_left;

                        // скопируем данные с предыдущего объекта
                        Transform tr = slevel.Objects[i, j].transform;
                        int sortingOrder = slevel.Objects[i, j].GetComponent<SpriteRenderer>().sortingOrder;
                        // The object is replaced by a fresh instance of the same prefab. Destroy
                        // is deferred to the end of the frame, so tr can still be read below.
                        Destroy(slevel.Objects[i, j]);

                        slevel.Objects[i, j] = Instantiate(sPrefabs.pObjects_IdleAnimations[ar_index], tr.position, Quaternion.identity) as GameObject;
                        slevel.Objects[i, j].transform.parent = levContainer.transform;

                        // obj is fetched again from the new instance, because the old component
                        // belongs to the object being destroyed.
                        obj = slevel.Objects[i, j].GetComponent<s_Object>();
                        obj.GetComponent<Animator>().speed = 0.9f + UnityEngine.Random.Range(0f, 0.2f);
                        obj.UpdateSortingOrder(sortingOrder);
                        obj.startPos = tr.localPosition;
                        obj.pX = i;
                        obj.pY = j;
                    }

                    // Activates whichever object now sits in the cell, either the reused one or
                    // the new nestling.
                    slevel.Objects[i, j].SetActive(true);
                }
            }
        }

        // Runs after the scan, so the boss replaces whatever object was placed at boss_pos. It is
        // activated even when boss_pos lies on the border.
        if (slevel.boss)
        {
            int i = slevel.boss_pos.X;
            int j = slevel.boss_pos.Y;

            // скопируем данные с предыдущего объекта
            Transform tr = slevel.Objects[i, j].transform;
            int sortingOrder = slevel.Objects[i, j].GetComponent<SpriteRenderer>().sortingOrder;
            Destroy(slevel.Objects[i, j]);

            slevel.Objects[i, j] = Instantiate(sPrefabs.pObjects_IdleAnimations[24], tr.position, Quaternion.identity) as GameObject;
            slevel.Objects[i, j].transform.parent = levContainer.transform;

            s_Object obj = slevel.Objects[i, j].GetComponent<s_Object>();
            obj.UpdateSortingOrder(sortingOrder);
            obj.startPos = tr.localPosition;

            // Setup boss start data
            s_Player.boss_health = 0;
            obj.boss_Health_counter = 0;

            obj.pX = i;
            obj.pY = j;

            slevel.Objects[i, j].SetActive(true);
        }
    }
}
