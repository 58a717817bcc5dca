/*
 * A shocked-bird visual; StartShocked tilts it and Kill removes it.
 */
using UnityEngine;

public class s_Bird_Shocked : MonoBehaviour 
{
	Transform tr;
	
	public void StartShocked()
	{
		tr = transform;
		// The integer Range overload gives a whole-degree tilt from -45 to 44.
		tr.rotation = Quaternion.Euler(tr.rotation.eulerAngles.x, tr.rotation.eulerAngles.y, Random.Range(-45,45));
	}
	
	public void Kill()
	{
		Destroy(gameObject);
	}
	
	private void Update()
	{
	}
}
