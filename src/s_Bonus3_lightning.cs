using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The chain lightning: from its cell it strikes the nearest bird of one colour not struck yet,
/// shocks it ("shocked") and strikes on from there, until the chain has made its strikes or no
/// such bird is left.
/// </summary>
public class s_Bonus3_lightning : MonoBehaviour
{
	public float strikeTime = 0.1f;	// seconds a bolt shows before it hits

	s_Level sLevel;
	int color;
	int count;
	int max;
	List<TPoint> visited;
	TPoint target;
	float timeCounter;

	/// <summary>
	/// iCount: strikes made so far; iMax: strikes of the whole chain, 0 takes
	/// s_Consts.bonus_3_lightnings_count; iVisited: the cells the chain has passed.
	/// </summary>
	public void StartLightning(TPoint point, int iColor, int iCount, int iMax, List<TPoint> iVisited)
	{
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		color = iColor;
		count = iCount;
		max = (iMax == 0) ? s_Consts.bonus_3_lightnings_count : iMax;
		visited = iVisited;
		visited.Add(point);

		target = null;
		if (count < max)
			target = FindTarget(point);
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

		// the bolt (one unit long, pointing right from its centre) spans the two cells
		Vector2 a = sLevel.Map[point.X, point.Y].transform.localPosition;
		Vector2 b = sLevel.Map[target.X, target.Y].transform.localPosition;
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		transform.localPosition = Vector2.Lerp(a, b, 0.5f);
		transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(dy, dx) * Mathf.Rad2Deg);
		transform.localScale = new Vector3(Mathf.Sqrt(dx * dx + dy * dy), 1, 1);
		timeCounter = 0;
	}

	// the nearest full-grown bird of the colour that the chain has not struck
	TPoint FindTarget(TPoint from)
	{
		TPoint best = null;
		int bestDist = int.MaxValue;
		for (int x = 1; x < sLevel.levelwidth - 1; x++)
		{
			for (int y = 1; y < sLevel.levelheight - 1; y++)
			{
				if (!sLevel.Objects[x, y].activeSelf) continue;
				s_Object o = sLevel.Objects[x, y].GetComponent<s_Object>();
				if (o.objType != 1 || o.kind != color || o.small || o.growing) continue;
				TPoint p = F.Point(x, y);
				if (visited.Contains(p)) continue;
				int d = (x - from.X) * (x - from.X) + (y - from.Y) * (y - from.Y);
				if (d < bestDist)
				{
					bestDist = d;
					best = p;
				}
			}
		}
		return best;
	}

	void Update()
	{
		if (target == null) return;
		timeCounter += Time.deltaTime;
		if (timeCounter >= strikeTime)
		{
			TPoint t = target;
			sLevel.Objects[t.X, t.Y].GetComponent<s_Object>().Kill("shocked", color);
			StartLightning(t, color, count + 1, max, visited);
		}
	}
}
