/*
 * Disabling the intro queues the Map scene behind the loading screen.
 */
using UnityEngine;

public class s_Intro : MonoBehaviour {

    void OnDisable() {
        s_LoadingScreen.newScene = "Map";
        Application.LoadLevel("LoadingScreen");
    }
}
