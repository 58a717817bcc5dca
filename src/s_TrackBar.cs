/*
 * Drives a horizontal volume slider. The knob's local x between minX and maxX maps linearly to
 * s_Player.music (dragIndex 1) or s_Player.sfx (dragIndex 2). Each change pushes the new volume to
 * s_Audio and resizes a particle bar. The static s_Options.draged_object holds the dragIndex of
 * the bar being dragged, or 0 for none, and every slider shares it.
 */
using UnityEngine;

public class s_TrackBar : MonoBehaviour {

    private float range;
    public int dragIndex;
    public float minX = -1.22f;
    public float maxX = 1.26f;
    public GameObject drag;
    public ParticleSystem fx;
    private Transform trDrag;
    private Transform trFx;

    public s_Options sOptions;

    void Start()
    {
        trDrag = drag.transform;
        trFx = fx.transform;

        // Start turns the saved value into a knob position. With the default limits the range is
        // 2.48, so a value of 0.5 puts the knob at x 0.02.
        range = maxX - minX;

        switch (dragIndex)
        {
            case 1:
                float calc1 = minX + s_Player.music * range;
                trDrag.localPosition = new Vector3(calc1, trDrag.localPosition.y, trDrag.localPosition.z);
                break;
            case 2:
                float calc2 = minX + s_Player.sfx * range;
                trDrag.localPosition = new Vector3(calc2, trDrag.localPosition.y, trDrag.localPosition.z);
                break;
        }

        UpdateDrag();
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {

            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);

            foreach (RaycastHit2D hit in hits)
            {
                // A press on a Trackbar-tagged collider marks that bar as dragged and shrinks its
                // knob. The loop stops at the first such hit.
                if (hit.transform != null && hit.collider.gameObject.tag == "Trackbar")
                {
                    s_Options.draged_object = hit.collider.GetComponent<s_TrackBar>().dragIndex;
                    hit.collider.GetComponent<s_TrackBar>().trDrag.localScale = new Vector3(0.55f, 0.55f, 1f);
                                        
                    s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_button_click);

                    return;
                }
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (s_Options.draged_object == 2)
            {
                s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_task_panel, s_Audio.instance.clips.clip_task_panel[1]);
            }

            trDrag.localScale = new Vector3(0.619464500f, 0.619464500f, 1f);
            s_Options.draged_object = 0;
        }

        if (s_Options.draged_object == dragIndex)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            UpdatePos(mousePos);
        }

        if (Time.timeScale < 0.01f)  // hack - force update particle effects, when we are in pause
        {
            // Advances the effect and its children by real elapsed time without restarting it.
            fx.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }

    void UpdatePos(Vector3 pos)
    {
        // The knob follows only the pointer's world x and is then clamped in local space, so it
        // stays within minX to maxX.
        trDrag.position = new Vector3(pos.x, trDrag.position.y, 0f);

        Vector3 localDragPos = trDrag.localPosition;

        if (localDragPos.x < minX)
        {
            trDrag.localPosition = new Vector3(minX, localDragPos.y, localDragPos.z);
        }
        else if (localDragPos.x > maxX)
        {
            trDrag.localPosition = new Vector3(maxX, localDragPos.y, localDragPos.z);
        }

        UpdateDrag();
    }

    void UpdateDrag()
    {
        switch (dragIndex)
        {
            case 1:
                // Inverse of the Start mapping: x 0.02 gives (0.02 + 1.22) / 2.48 = 0.5.
                float iMusic = (trDrag.localPosition.x - minX) / range;
                s_Player.music = iMusic;
                UpdateFx(trDrag.localPosition.x, iMusic);

                s_Audio.instance.UpdateVolume();

                break;
            case 2:
                float iSfx = (trDrag.localPosition.x - minX) / range;
                s_Player.sfx = iSfx;                
                UpdateFx(trDrag.localPosition.x, iSfx);

                s_Audio.instance.UpdateVolume();

                break;
        }
    }

    void UpdateFx(float x, float scale)
    {
        // Moves the bar's centre to half of x minus half the range and scales its width by the
        // value. At x 0.02 the centre is at -0.61, and at value 0 the bar collapses to zero width.
        float calc = (x - range / 2) / 2;
        trFx.localPosition = new Vector3(calc, trFx.localPosition.y, trFx.localPosition.z);

        trFx.localScale = new Vector3(scale, 1f, 1f);
    }
}
