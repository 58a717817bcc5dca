/*
 * Removes an opened chain from the scene by destroying its own GameObject when Kill is called.
 */
using UnityEngine;

public class s_ChainOpen : MonoBehaviour {
	
	public s_ChainOpen()
	{
	}
	public void Kill() {
		Destroy(gameObject);
	}
}
