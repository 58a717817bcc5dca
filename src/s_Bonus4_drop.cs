using UnityEngine;

/// <summary>
/// One drop of the paint bonus: it flies in an arc from the bonus to a bird and repaints it
/// ("color"). s_Level.dropsCount counts the drops in flight; the last one to land lets the board
/// match again.
/// </summary>
public class s_Bonus4_drop : MonoBehaviour
{
	public float flyTime = 0.4f;	// seconds
	public float height = 0.5f;		// top of the arc above the straight line

	s_Level sLevel;
	TPoint target;
	int color;
	Vector2 vA;
	Vector2 vB;
	float timeCounter;
	bool flying;

	public void StartDrop(TPoint from, TPoint to, int iColor)
	{
		sLevel = GameObject.Find("Level").GetComponent<s_Level>();
		target = to;
		color = iColor;
		vA = sLevel.Map[from.X, from.Y].transform.localPosition;
		vB = sLevel.Map[to.X, to.Y].transform.localPosition;
		transform.localPosition = vA;
		timeCounter = 0;
		flying = true;
		sLevel.dropsCount++;
	}

	void Update()
	{
		if (!flying) return;
		timeCounter += Time.deltaTime / flyTime;
		float t = (timeCounter < 1.0f) ? timeCounter : 1.0f;
		transform.localPosition = (Vector3)Vector2.Lerp(vA, vB, t) + new Vector3(0, Mathf.Sin(t * Mathf.PI) * height, 0);
		if (timeCounter >= 1.0f)
			Finish();
	}

	void Finish()
	{
		flying = false;
		sLevel.dropsCount--;
		GameObject o = sLevel.Objects[target.X, target.Y];
		s_Object obj = o.GetComponent<s_Object>();
		// the bird may have moved off or been matched meanwhile
		if (o.activeSelf && (obj.objType == 1 || obj.objType == 6))
		{
			obj.Kill("color", color);
			s_Player.award_BirdsPainted++;
			s_Awards.CheckForNewAwards();
		}
		if (sLevel.dropsCount <= 0)
			sLevel.DoMatchObjects(false);
		Destroy(gameObject);
	}

	void OnDisable()
	{
		// taken away before it landed (level left or restarted): it no longer counts
		if (flying)
		{
			flying = false;
			sLevel.dropsCount--;
		}
	}
}
