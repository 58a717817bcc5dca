/*
 * Avatar's speak animator and whether the speak animation is running.
 */
using UnityEngine;

public class s_DialogAvatar : MonoBehaviour {
	public Animator speakAnim;
	public bool isAnimating;
}
