/*
 * Builds a level's ground grid and records the chosen layout in the s_Level. It fills slevel.Map
 * and slevel.Objects cell by cell, placing a ground block and an object prefab at the same
 * position. The value of kind picks one of three layouts: a plain offset grid, a two-half roof
 * whose halves use separate anchors and template ranges, or a hangar with a fixed template and
 * offset per column. Each layout parents the new objects to levContainer and stores grid
 * coordinates and start positions on their s_Block and s_Object components. It also gives each
 * cell a sorting order one higher than the cell before.
 */
using UnityEngine;

public class s_GenerateMapStructure : MonoBehaviour {
	
	public string kind;
	public Vector2[] pos;
	/// <summary>
	/// Base sorting order: order is incremented before each cell is placed, so the first cell gets
	/// z + 1 and later cells draw over earlier ones.
	/// </summary>
	public int z;
	public Vector2[] offsets;
	public Vector2[] у_offsets;
	public bool chessOrder;
	public GameObject[] GroundTemplate;
	public GameObject[] ArrowsTemplate;
	public s_Level slevel;
	public s_Prefabs sPrefabs;
	public GameObject levContainer;
	
	
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	/// <summary>
	/// slevel.Map and slevel.Objects must already be at least levelwidth by levelheight, because
	/// every layout writes every cell of that area.
	/// </summary>
	public void GenerateMapStructure()
    {
		slevel.template = kind;
        if (kind == "classicroof") {
            gms_ClassicRoof();
        }
        else if (kind == "hangar") {
            gms_Hangar();
        }
        else {
            gms_Default();
        }
		
        return;
    }
    
    
    private void gms_Default() {
        int order = this.z;
        int kindOfGrID;
        int lenGround = this.GroundTemplate.Length;

        int lwidth = slevel.levelwidth;
        int lheigth = slevel.levelheight;

        for (int j = 0; j < lheigth; j++)
        {
            for (int i = 0; i < lwidth; i++)
            {
                order++;

                if (this.chessOrder)
                {
                    // Picks one half of the templates by cell parity. With six templates, cells
                    // where i + j is even get 0 to 2 and odd cells get 3 to 5. With an odd count
                    // the last template is never picked: five gives halves of two and indices 0 to
                    // 3.
                    kindOfGrID = ((i + j) % 2) * (lenGround / 2) + Random.Range(0, lenGround / 2); // chess
                }
                else
                {
                    kindOfGrID = Random.Range(0, lenGround);
                }

                // Cell (1,1) lands exactly on pos[0], and cell (0,0) sits one offset step before
                // it. Assigning the parent afterwards keeps this world position, so startPos below
                // is relative to levContainer.
                float resX = pos[0].x + (i - 1) * offsets[0].x;
                float resY = pos[0].y + (j - 1) * offsets[0].y;
                Vector3 calc = new Vector3(resX, resY, 0);

                slevel.Map[i, j] = Instantiate(GroundTemplate[kindOfGrID], calc, Quaternion.identity) as GameObject;
                slevel.Map[i, j].transform.parent = levContainer.transform;

                s_Block sb = slevel.Map[i, j].GetComponent<s_Block>();
                sb.kind = kindOfGrID;
                sb.pX = i;
                sb.pY = j;
                sb.startPos = slevel.Map[i, j].transform.localPosition;
                // Staggers the animation phase by cell, so cell (3,4) starts at 1.2, while all of
                // row 0 and column 0 start at 0.
                sb.animCounter = i * j * 0.1f;

                slevel.Map[i, j].GetComponent<Renderer>().sortingOrder = order; // ground
                sb.lightSprite.GetComponent<Renderer>().sortingOrder = order + 1; // light effect               
                if (sb.fx != null)
                {
                    sb.fx.GetComponent<Renderer>().sortingOrder = order + 2; // fx
                }
                
                slevel.Objects[i, j] = Instantiate(sPrefabs.pObjects_IdleAnimations[1], new Vector3(resX, resY, 0), Quaternion.identity) as GameObject;
                slevel.Objects[i, j].transform.parent = levContainer.transform;

                s_Object so = slevel.Objects[i, j].GetComponent<s_Object>();
                // Objects go into a separate band above 1000, four orders apart per cell. With z =
                // 0 the first cell gets 1004 and the second 1008.
                so.UpdateSortingOrder(1000 + order * 4);
                so.startPos = slevel.Objects[i, j].transform.localPosition;
            }
            }

        }
        
		
		/// <summary>
		/// Builds all rows of the left-half columns first, then the right half, so every right-half
		/// tile gets a higher sorting order than any left-half tile. With an odd width the right
		/// half takes the extra column: width 7 gives columns 0 to 2 and 3 to 6.
		/// </summary>
		private void gms_ClassicRoof() {
			
			int order = this.z;
			int kindOfGrID;
			int lenGround = this.GroundTemplate.Length;
			int startX = 0;
			int endX = slevel.levelwidth/2-1;
			int _height = slevel.levelheight;
			
			for (int s = 0; s < _height; s++)
			{
				for (int i = startX; i <= endX; i++)
				{
					order++;
					
					if (this.chessOrder)
					{
						// The left half draws only from the first half of GroundTemplate,
						// alternating quarters by parity. With eight templates, even cells get 0
						// to 1 and odd cells get 2 to 3.
						kindOfGrID = ((i + s) % 2) * (lenGround / 4) + Random.Range(0, lenGround / 4); // chess
					}
					else
					{
						kindOfGrID = Random.Range(0, lenGround/2);
					}

					// Each row shifts the tile sideways by у_offsets[0].x and each column shifts
					// it vertically by у_offsets[0].y, giving a slanted grid anchored at pos[0].
					float resX = pos[0].x + (i - 1) * offsets[0].x+s*у_offsets[0].x;
					float resY = pos[0].y + (s - 1) * offsets[0].y+i*у_offsets[0].y;
					
					Vector3 calc = new Vector3(resX, resY, 0);
					slevel.Map[i, s] = Instantiate(GroundTemplate[kindOfGrID], calc, Quaternion.identity) as GameObject;
					slevel.Map[i, s].transform.parent = levContainer.transform;
					s_Block sb = slevel.Map[i, s].GetComponent<s_Block>();
					sb.kind = kindOfGrID;
		            sb.pX = i;
		            sb.pY = s;
		            sb.startPos = slevel.Map[i, s].transform.localPosition;
                        
		            slevel.Map[i, s].GetComponent<Renderer>().sortingOrder = order; // ground
		            sb.lightSprite.GetComponent<Renderer>().sortingOrder = order+1; // light effect
		            if (sb.fx != null)
		            {
		                sb.fx.GetComponent<Renderer>().sortingOrder = order+2; // fx
		            }

		            slevel.Objects[i, s] = Instantiate(sPrefabs.pObjects_IdleAnimations[1], new Vector3(resX, resY, 0), Quaternion.identity) as GameObject;
		            slevel.Objects[i, s].transform.parent = levContainer.transform;		            

		            s_Object so = slevel.Objects[i, s].GetComponent<s_Object>();		            
		            so.UpdateSortingOrder(1000+order*4);
		            so.startPos = slevel.Objects[i, s].transform.localPosition;
				}
			}
			
			
			
			startX = slevel.levelwidth/2;
			endX = slevel.levelwidth-1;
			_height = slevel.levelheight;
			for (int s = 0; s < _height; s++)
			{
				for (int i = endX; i >= startX; i--)
				{
					order++;
					
					if (this.chessOrder)
					{
						// The right half uses the second half of GroundTemplate. With eight
						// templates, even cells get 4 to 5 and odd cells get 6 to 7.
						kindOfGrID = lenGround/2+((i + s) % 2) * (lenGround / 4) + Random.Range(0, lenGround / 4); // chess
					}
					else
					{
						kindOfGrID = Random.Range(lenGround/2, lenGround);
					}

					float resX = pos[1].x + (i - 1) * offsets[1].x+s*у_offsets[1].x;
					float resY = pos[1].y + (s - 1) * offsets[1].y+i*у_offsets[1].y;

		            Vector3 calcSecond = new Vector3(resX, resY, 0);
		            slevel.Map[i, s] = Instantiate(GroundTemplate[kindOfGrID], calcSecond, Quaternion.identity) as GameObject;
		            slevel.Map[i, s].transform.parent = levContainer.transform;

		            s_Block sb = slevel.Map[i, s].GetComponent<s_Block>();
		            sb.kind = kindOfGrID;
		            sb.pX = i;
		            sb.pY = s;
		            sb.startPos = slevel.Map[i, s].transform.localPosition;
                        
		            slevel.Map[i, s].GetComponent<Renderer>().sortingOrder = order; // ground
		            sb.lightSprite.GetComponent<Renderer>().sortingOrder = order+1; // light effect
		            if (sb.fx != null)
		            {
		                sb.fx.GetComponent<Renderer>().sortingOrder = order+2; // fx
		            }
		            
		            slevel.Objects[i, s] = Instantiate(sPrefabs.pObjects_IdleAnimations[1], new Vector3(resX, resY, 0), Quaternion.identity) as GameObject;
		            slevel.Objects[i, s].transform.parent = levContainer.transform;		            

		            s_Object so = slevel.Objects[i, s].GetComponent<s_Object>();		            
		            so.UpdateSortingOrder(1000+order*4);
		            so.startPos = slevel.Objects[i, s].transform.localPosition;
				}
			}
		}

    void gms_Hangar() {
        int order = this.z;
        int kindOfGrID;
        int lenGround = this.GroundTemplate.Length;

        int lwidth = slevel.levelwidth;
        int lheigth = slevel.levelheight;

        for (int s = 0; s < lheigth; s++)
        {
            for (int i = 0; i < lwidth; i++)
            {
                order++;

                // Edge columns use template 0 and inner column i uses template i - 1. With width 5
                // the columns get 0, 0, 1, 2, 0, so GroundTemplate needs at least width - 2
                // entries.
                if (i >= 1 && i <= lwidth - 2)
                {
                    kindOfGrID = i - 1;
                }
                else {
                    kindOfGrID = 0;
                }

                // offsets is indexed per column as an absolute shift from pos[0], so it needs one
                // entry per column. Rows only move vertically, by у_offsets[0].y each.
                float resX = pos[0].x + offsets[i].x;
                float resY = pos[0].y + offsets[i].y + s * у_offsets[0].y;

                Vector3 calc = new Vector3(resX, resY, 0);

                slevel.Map[i, s] = Instantiate(GroundTemplate[kindOfGrID], calc, Quaternion.identity) as GameObject;
                slevel.Map[i, s].transform.parent = levContainer.transform;

                s_Block sb = slevel.Map[i, s].GetComponent<s_Block>();
                sb.kind = kindOfGrID;
                sb.pX = i;
                sb.pY = s;
                sb.startPos = slevel.Map[i, s].transform.localPosition;

                slevel.Map[i, s].GetComponent<Renderer>().sortingOrder = order; // ground
                sb.lightSprite.GetComponent<Renderer>().sortingOrder = order + 1; // light effect                
                if (sb.fx != null)
                {
                    sb.fx.GetComponent<Renderer>().sortingOrder = order + 2; // fx
                }                
                slevel.Objects[i, s] = Instantiate(sPrefabs.pObjects_IdleAnimations[1], new Vector3(resX, resY, 0), Quaternion.identity) as GameObject;                
                slevel.Objects[i, s].transform.parent = levContainer.transform;

                s_Object so = slevel.Objects[i, s].GetComponent<s_Object>();
                so.UpdateSortingOrder(1000 + order * 4);
                so.startPos = slevel.Objects[i, s].transform.localPosition;       
            }
        }
    }
}
