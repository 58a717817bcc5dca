using UnityEngine;

/// <summary>
/// One rocket of the fireworks bonus: it flies cell by cell in one direction, hits every piece it
/// reaches with "rocket" and removes itself once it leaves the board.
/// </summary>
public class s_Bonus2_rocket : MonoBehaviour
{
	public float speed = 15.0f;	// cells per second

	s_Level sLevel;
	TPoint pos;
	TPoint dir;
	Vector2 vA;
	Vector2 vB;
	float timeCounter;
	bool flying;

	/// <summary>
	/// point is the bonus cell, iDir 1..4 picks F.dir[iDir-1].
	/// </summary>
	public void StartFlying(TPoint point, int iDir)
	{
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		pos = point;
		dir = F.dir[iDir - 1];
		flying = true;
		NextCell();
		if (flying)
		{
			transform.localPosition = vA;
			// the prefab points right; turn it along the flight
			transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(vB.y - vA.y, vB.x - vA.x) * Mathf.Rad2Deg);
		}
	}

	// aims at the next cell, or ends when that would be off the board
	void NextCell()
	{
		TPoint next = pos + dir;
		if (next.X < 0 || next.Y < 0 || next.X >= sLevel.levelwidth || next.Y >= sLevel.levelheight)
		{
			flying = false;
			Destroy(gameObject);
			return;
		}
		vA = sLevel.Map[pos.X, pos.Y].transform.localPosition;
		vB = sLevel.Map[next.X, next.Y].transform.localPosition;
		pos = next;
		timeCounter = 0;
	}

	void Update()
	{
		if (!flying) return;
		timeCounter += Time.deltaTime * speed;
		transform.localPosition = Vector2.Lerp(vA, vB, timeCounter);
		if (timeCounter >= 1.0f)
		{
			// the group colour is unknown here: a bonus it sets off picks its own (0)
			GameObject o = sLevel.Objects[pos.X, pos.Y];
			if (o.activeSelf)
				o.GetComponent<s_Object>().Kill("rocket", 0);
			NextCell();
		}
	}
}
