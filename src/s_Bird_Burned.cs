/*
 * A burned-bird visual whose Kill removes its own GameObject.
 */
using UnityEngine;

public class s_Bird_Burned : MonoBehaviour 
{
	public void Kill()
	{
		Destroy(gameObject);
	}
}
