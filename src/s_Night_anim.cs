/*
 * ShowDay shows the day object and switches the ambience back to day; HideDay only hides the
 * object.
 */
using UnityEngine;

public class s_Night_anim : MonoBehaviour 
{

    public GameObject day;

    public void ShowDay()
    {
        day.SetActive(true);
        s_Audio.instance.ChangeAmbience(s_Audio.instance.ambiences_clips.ambience_day);
    }

    public void HideDay()
    {
        day.SetActive(false);
    }
}
