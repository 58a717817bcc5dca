/*
 * Lists every level's resource path in play order, one entry per level, grouped by location
 * folder. s_LoadLevel.Load reads entry s_Player.level - 1 and prefixes "tData/Levels/" to find
 * that level's XML TextAsset. The array is static, so it can be read without an instance of this
 * component.
 */
using UnityEngine;

public class s_Levels_data : MonoBehaviour 
{
    /// <summary>
    /// Holds 56 entries, and each entry's position fixes its level number: level 4 reads index 3,
    /// "location_2/Level_2_1". Inserting, removing or reordering entries renumbers every later
    /// level.
    /// </summary>
    static public string[] cLevels = new [] {
        "location_1/Level_1_1",
        "location_1/Level_1_2",
        "location_1/Level_1_3",

        "location_2/Level_2_1",
        "location_2/Level_2_2",
        "location_2/Level_2_3",
        "location_2/Level_2_4",
        "location_2/Level_2_5",

        "location_3/Level_3_1",
        "location_3/Level_3_2",
        "location_3/Level_3_3",

        "location_4/Level_4_1",
        "location_4/Level_4_2",
        "location_4/Level_4_3",
        "location_4/Level_4_4",
        "location_4/Level_4_5",
        "location_4/Level_4_6",
        "location_4/Level_4_7",

        "location_5/Level_5_1",
        "location_5/Level_5_2",
        "location_5/Level_5_3",
        "location_5/Level_5_4",
        "location_5/Level_5_5",
        "location_5/Level_5_6",

        "location_6/Level_6_1",
        "location_6/Level_6_2",
        "location_6/Level_6_3",
        "location_6/Level_6_4",
        
        "location_7/Level_7_1",
        "location_7/Level_7_2",
        "location_7/Level_7_3",

        "location_8/Level_8_1",
        "location_8/Level_8_2",
        "location_8/Level_8_3",
        "location_8/Level_8_4",
        "location_8/Level_8_5",
        
        "location_9/Level_9_1",
        "location_9/Level_9_2",
        "location_9/Level_9_3",
        "location_9/Level_9_4",
        "location_9/Level_9_5",
        
        "location_10/Level_10_1",
        "location_10/Level_10_2",
        "location_10/Level_10_3",
        "location_10/Level_10_4",
        "location_10/Level_10_5",
        
        "location_11/Level_11_1",
        "location_11/Level_11_2",
        "location_11/Level_11_3",
        "location_11/Level_11_4",
        "location_11/Level_11_5",
        "location_11/Level_11_6",
        
        "location_12/Level_12_1",
        "location_12/Level_12_2",
        "location_12/Level_12_3",
        "location_12/Level_12_4"
    };
}
