/*
 * Carries one board object along a path of grid cells as a separate sprite, then places it in the
 * last cell. StartMoving caches the level and prefab components, copies the source object's
 * objType, kind and index, hides the source, and sets the step speed from the path length. Update
 * then moves the sprite between consecutive cell positions, advancing pathIndex at the end of each
 * step and updating the direction animation and sorting order. At the last cell, Finish opens a
 * chest, feeds the boss or writes the carried values into the target s_Object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class s_MovingObject : MonoBehaviour {

	int objType;
	int kind;
	int index;
	
	/// <summary>
	/// Step speeds indexed by path length. One step takes 1/speed seconds, so a 5-cell path uses
	/// entry 5 (7.0), about 0.14 s per step. Paths of 20 or more cells use the last entry, 16.5.
	/// </summary>
	float[] MovedObjectsSpeed = {2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 7.0f, 8.0f, 9.0f, 10.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f, 15.0f, 15.5f, 16.0f, 16.5f};
	
	Vector2 vA;
	Vector2 vB;
	
	/// <summary>
	/// Final cell of the path, read by Finish to find the destination.
	/// </summary>
	public TPoint b;
	
	List<TPoint> path = new List<TPoint>();
	/// <summary>
	/// Index of the cell most recently reached; the segment being crossed runs from path[pathIndex]
	/// to path[pathIndex + 1].
	/// </summary>
	int pathIndex = -1;
	float timeCounter;
	float speed;
	
	Transform tr;
	Renderer rend;
	Animator anim;
	
	s_Level sLevel;
	s_Prefabs sPrefabs;
	s_Algorithms sAlg;
	
	void Finish () {
		
		GameObject p_object = sLevel.Objects[b.X,b.Y];
		s_Object s_obj = p_object.GetComponent<s_Object>();

		// An active type-3 object at the target absorbs the carried object, and only a carried
		// type 2 opens it.
		if (p_object.activeSelf && s_obj.objType == 3) {
			if (objType == 2) { 
				s_obj.OpenChest();
			}
			gameObject.SetActive(false);

		} else if (sLevel.BossInThisPlace(b.X, b.Y)) { 
			gameObject.SetActive(false);			
			
			// The boss's own cell is looked up through boss_pos, which may differ from b.
			GameObject oBoss =  sLevel.Objects[sLevel.boss_pos.X, sLevel.boss_pos.Y];
			oBoss.GetComponent<s_Object>().FeedBoss();
						

		} else {
			
			// A growing object is being overwritten, so the level's growing count drops by one to
			// stay in step.
			if (s_obj.growing) sLevel.GrowEggsCount--;
			
			s_obj.objType = objType;
			s_obj.kind = kind;
			s_obj.small = false;
			s_obj.growing = false;
			s_obj.index = index;			
			s_obj.bounded = false;
			
			// The cell is shown at full scale with the idle animation of the carried index.
			p_object.GetComponent<Animator>().runtimeAnimatorController = 
				sPrefabs.pObjects_IdleAnimations[index].GetComponent<Animator>().runtimeAnimatorController;				
			p_object.transform.localScale = new Vector2(1.0f,1.0f);			
			
			p_object.SetActive(true);
			gameObject.SetActive(false);
			
			// Match checking runs only after the target cell holds the new values and is active.
			sLevel.DoMatchObjects(true, true);
		}
		
		// The move sound is shared, so it stops only when no other moving object remains.
		if (sLevel.GetMovedObjectsCount() <= 0) s_Audio.instance.StopSfx(s_Audio.instance.sfx.sfx_object_move);

		s_Tutorial.CheckForTutorialAction(TTutorialAction.MovePathEnd);
	}
	
	void Update () {		
		
		if (gameObject.activeSelf) {
			
			// timeCounter is the fraction of the current step; Lerp clamps it, so overshoot past 1
			// still lands exactly on vB.
			timeCounter += Time.deltaTime * speed;
			transform.localPosition = Vector2.Lerp(vA, vB, timeCounter);
			
			if (timeCounter >= 1.0f) {
			
				// The cell just reached is switched to "stoped", evaluated, then switched to
				// "move_object_1".
				++pathIndex;
				
				Animator an = sLevel.Map[path[pathIndex].X, path[pathIndex].Y].GetComponent<Animator>();				
				an.Play("stoped");
				an.Update(Time.deltaTime);
				an.Play("move_object_1");
				
				// More cells remain, so the next segment starts at the old end point.
				if (pathIndex < path.Count - 1) {					
					
					UpdateSpriteImage();					
												
					vA = vB;
					vB = sLevel.Map[path[pathIndex + 1].X, path[pathIndex + 1].Y].transform.localPosition;		
					
					// Moving up or right takes the sorting order of the next cell's object;
					// otherwise the current cell's order is used.
					if ((path[pathIndex + 1].Y > path[pathIndex].Y) || 
					    (path[pathIndex + 1].X > path[pathIndex].X) ) {
						//если поднимаюсь
						Renderer r = sLevel.Objects[path[pathIndex + 1].X, path[pathIndex + 1].Y].GetComponent<Renderer>();
						rend.sortingOrder = r.sortingOrder;
					} else {
						//если опускаюсь
						Renderer r = sLevel.Objects[path[pathIndex].X, path[pathIndex].Y].GetComponent<Renderer>();
						rend.sortingOrder = r.sortingOrder;
					}
					
					// The counter resets to 0 rather than keeping the overshoot, so the leftover
					// fraction of a frame is dropped.
					timeCounter = 0;
				} else {
					Finish();					
				}
			}
		}
	}

	/// <summary>
	/// Sets a move controller from the direction of the next segment: column 0 down, 1 right, 2 up,
	/// 3 left. Type 1 uses row kind - 1 and type 6 uses row 6; other types keep their controller.
	/// It needs pathIndex + 1 to be a valid index.
	/// </summary>
	void UpdateSpriteImage() {

		if (objType == 1) { //птица				

			//смотрить вниз
			if (path[pathIndex + 1].Y < path[pathIndex].Y) {										
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[kind - 1, 0].GetComponent<Animator>().runtimeAnimatorController;

				//движется направо
			} else if (path[pathIndex + 1].X > path[pathIndex].X)  {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[kind - 1, 1].GetComponent<Animator>().runtimeAnimatorController;				

				//движется вверх
			} else if (path[pathIndex + 1].Y > path[pathIndex].Y) {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[kind - 1, 2].GetComponent<Animator>().runtimeAnimatorController;				

				//движется налево
			} else if (path[pathIndex + 1].X < path[pathIndex].X)  {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[kind - 1, 3].GetComponent<Animator>().runtimeAnimatorController;				
			}				

		} else if (objType == 6) { //гриб

			//смотрить вниз
			if (path[pathIndex + 1].Y < path[pathIndex].Y) {										
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[6, 0].GetComponent<Animator>().runtimeAnimatorController;

				//движется направо
			} else if (path[pathIndex + 1].X > path[pathIndex].X)  {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[6, 1].GetComponent<Animator>().runtimeAnimatorController;				

				//движется вверх
			} else if (path[pathIndex + 1].Y > path[pathIndex].Y) {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[6, 2].GetComponent<Animator>().runtimeAnimatorController;				

				//движется налево
			} else if (path[pathIndex + 1].X < path[pathIndex].X)  {									
				anim.runtimeAnimatorController = 
					sPrefabs.pBirds_MoveAnimations[6, 3].GetComponent<Animator>().runtimeAnimatorController;				
			}			

		}
	}

	public void StartMoving(List<TPoint> iPath) {
		
		tr = transform;
		anim = GetComponent<Animator>();
		rend = GetComponent<Renderer>();
		
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		sPrefabs = GameObject.Find("MainObject").GetComponent<s_Prefabs>();
		sAlg = GameObject.Find("MainObject").GetComponent<s_Algorithms>();
		
		// With fewer than two cells, references are cached but the sprite stays inactive and
		// nothing moves.
		if (iPath.Count < 2) return;
		
		Renderer s = sLevel.Objects[iPath[0].X, iPath[0].Y].GetComponent<Renderer>();
		s_Object obj = sLevel.Objects[iPath[0].X, iPath[0].Y].GetComponent<s_Object>();
		Transform p = sLevel.Objects[iPath[0].X, iPath[0].Y].transform;
		
		// The hidden source object is put back at its start position and scale before its values
		// are copied.
		p.localPosition = obj.startPos;
		p.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		b = iPath[iPath.Count - 1];
		
		objType = obj.objType;
		kind = obj.kind;
		index = obj.index;
		
		gameObject.SetActive(true);
		
		if ((iPath[1].Y > iPath[0].Y) || (iPath[1].X > iPath[0].X) ) {
			//если поднимаюсь
			Renderer r = sLevel.Objects[iPath[1].X, iPath[1].Y].GetComponent<Renderer>();
			rend.sortingOrder = r.sortingOrder;
		} else {
			rend.sortingOrder = s.sortingOrder;
		}
							
		tr.localPosition = sLevel.Objects[iPath[0].X, iPath[0].Y].transform.localPosition;						
		
		if (objType == 1) { //птица										
			anim.runtimeAnimatorController = sPrefabs.pBirds_MoveAnimations[kind - 1, 0].GetComponent<Animator>().runtimeAnimatorController;						
		} else if (objType == 6) { //гриб
			anim.runtimeAnimatorController = sPrefabs.pBirds_MoveAnimations[6, 0].GetComponent<Animator>().runtimeAnimatorController;						
		}		
		
		// The carried index's idle controller is set here; for types 1 and 6, UpdateSpriteImage
		// below replaces it with a direction controller.
		anim.runtimeAnimatorController = sPrefabs.pObjects_IdleAnimations[obj.index].GetComponent<Animator>().runtimeAnimatorController;				
		sLevel.Objects[iPath[0].X, iPath[0].Y].SetActive(false);
		
		int c = iPath.Count;
		// The path is copied, so later changes to the caller's list don't affect this movement.
		path = new List<TPoint>();
		for (int i = 0; i < c; ++i) {
			path.Add(iPath[i]);
		}						
		
		vA = sLevel.Map[path[0].X, path[0].Y].transform.localPosition;
		vB = sLevel.Map[path[1].X, path[1].Y].transform.localPosition;		
		timeCounter = 0;						
		
		c = MovedObjectsSpeed.Length;
		// Example: a 3-cell path gives speed 5.0; a 25-cell path gives 16.5.
		if (path.Count < c) speed = MovedObjectsSpeed[path.Count];
		else speed = MovedObjectsSpeed[c - 1];						
		
		anim.speed = speed;
		// The animator speed is capped at 10, while the movement speed is not.
		if (anim.speed > 10.0f) anim.speed = 10.0f;
				
		pathIndex = 0;						
		UpdateSpriteImage();						
		
		Animator an = sLevel.Map[path[0].X, path[0].Y].GetComponent<Animator>();				
		an.Play("stoped");
		an.Update(Time.deltaTime);
		an.Play("move_object_1");
		
		// The pitch follows the capped animator speed: speed 7 gives 1.0, speed 10 gives 1.15 and
		// speed 2 gives 0.75.
		float k = 1.0f + (anim.speed - 7.0f)/20.0f;
		s_Audio.instance.ChangePitch(s_Audio.instance.sfx.sfx_object_move, k);
		// Types 1 and 6 use the first move clip, and all other types use the second.
		if (objType == 1 || objType == 6) 
			s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_move, s_Audio.instance.clips.clip_object_move[0]);
		else
			s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_object_move, s_Audio.instance.clips.clip_object_move[1]);
	}
}
