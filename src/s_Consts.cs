/*
 * Static tuning values shared across game code: two bonus counts and one delay.
 */
using UnityEngine;

public class s_Consts : MonoBehaviour
{
    public static int		bonus_3_lightnings_count = 7;
    public static int		bonus_4_paintdrops_count = 7;
    public static float		drop_cats_delay = 0.2f;
}
