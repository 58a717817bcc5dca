/*
 * Holds an inspector-filled list of element objects and has no behavior of its own.
 */
using UnityEngine;

public class s_HelpSlot : MonoBehaviour {

    public GameObject[] elements;
}
