/*
 * Ties a night overlay to the playback time of mus. Start begins with day ambience. While night is
 * hidden, a time from 16 up to 32 seconds shows it and switches to rain ambience; once it is
 * shown, 33 seconds or later hides it again.
 */
using UnityEngine;

public class s_MM_Music : MonoBehaviour 
{

    public GameObject night;
    public AudioSource mus;
    public AudioSource amb_day, amb_rain;

    void Start()
    {
        s_Audio.instance.ChangeAmbience(s_Audio.instance.ambiences_clips.ambience_day);
    }

	// Update is called once per frame
	void Update () 
    {
        if (night.activeSelf == false)
        {
            if (mus.time >= 16 && mus.time < 32)
            {
                night.SetActive(true);
                s_Audio.instance.ChangeAmbience(s_Audio.instance.ambiences_clips.ambience_rain);
            }
        }
        else
            if (night.activeSelf == true)
        {
            if (mus.time >= 33)
            {
                night.SetActive(false);
            }
        }
	}
}
