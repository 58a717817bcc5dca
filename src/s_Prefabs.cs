using UnityEngine;

/// <summary>
/// The templates the level spawns from. The two 2-D tables cannot be set in the inspector, so
/// CreateObjectsPrefabs builds them from their row-major lists.
/// </summary>
public class s_Prefabs : MonoBehaviour
{
	public GameObject[] pObjects_IdleAnimations;	// by s_Object.index (0 key, 1-6 birds, 7-12 bound birds, 13-17 cats, 18/19 crow, 20 gate, 21-23 chests, 24 boss, 25-29 bonuses, 30-53 walls)
	public GameObject[] pBirds_EggSprites;			// [colour-1], 6 crow
	public GameObject[] pBirds_ChosenSprites;		// [colour-1], 6 crow
	public GameObject[] pBirds_FlyAnimations;		// [colour-1], 6 crow
	public GameObject[] pBirds_GrowUpSprites;		// [colour-1], 6 crow
	public GameObject[] pBirds_Shocked;				// [colour-1]
	public GameObject pBirds_Burn;
	public GameObject pBirds_UnboundSprite;

	public GameObject[] pBirds_MoveAnimations_list;		// 7 rows (colours 1-6, crow) of 4 (F.dir order): [row*4 + dir]
	public GameObject[] pBirds_MatchCatAnimations_list;	// 6 rows (colours 1-6) of 2: [row*2 + i]
	[HideInInspector]
	public GameObject[,] pBirds_MoveAnimations;
	[HideInInspector]
	public GameObject[,] pBirds_MatchCatAnimations;

	public GameObject[] pCats_MatchAnimations;		// [kind-1]
	public GameObject[] rCats_DropAnimations;		// [kind-1]
	public GameObject[] pCat4_MoveAnimation;		// [F.dir index]
	public GameObject pCat5_JumpAnimation;
	public GameObject[] pNestling_EscapeAnimations;	// [chest kind]: 0 the release, 1/2 a chain coming off

	public GameObject[] pBonuses_Explosion;			// [kind-1], kinds 1-3
	public GameObject[] pBonus4_Exp_colors;			// [colour-1]
	public GameObject[] pBonus2_Rockets;			// [colour-1]
	public GameObject pBonus3_Lightning;
	public GameObject[] pBonus4_Drops;				// [colour-1]

	public GameObject[] pWall_Explosions;			// [s_Level.wall_explosion_setting]
	public GameObject pWall_Unbound;

	public void CreateObjectsPrefabs()
	{
		pBirds_MoveAnimations = Table(pBirds_MoveAnimations_list, 7, 4);
		pBirds_MatchCatAnimations = Table(pBirds_MatchCatAnimations_list, 6, 2);
	}

	GameObject[,] Table(GameObject[] list, int rows, int columns)
	{
		GameObject[,] t = new GameObject[rows, columns];
		for (int r = 0; r < rows; r++)
			for (int c = 0; c < columns; c++)
				t[r, c] = list[r * columns + c];
		return t;
	}
}
