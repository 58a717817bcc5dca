/*
 * Short-lived effect: on Start it asks the level to match cats only, and OnFinishAnimation
 * destroys its object.
 */
using UnityEngine;
//-------------------------------------------------------------
public class s_UnboundBird : MonoBehaviour {
    s_Level slevel;
    //-------------------------------------------------------------
    void OnFinishAnimation() {
        Destroy(this.gameObject);
    }
    //-------------------------------------------------------------
    void Start() {
        slevel = GameObject.Find("Level").GetComponent<s_Level>();
        slevel.DoMatchCatsOnly();

    }
    //-------------------------------------------------------------
    void Update() {

    }
}
