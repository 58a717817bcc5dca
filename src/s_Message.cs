/*
 * Shows one modal message built from txt_Message data. Start sizes it to the camera, centres it on
 * the view, fills and styles its text and picks a panel sprite. Close starts the hide animation
 * only when the message is fully shown, and the hide event destroys the parent object.
 * s_Common.isMessageNow holds 2 while shown, 3 while hiding and 0 afterwards.
 */
using UnityEngine;
using TMPro;

public class s_Message : MonoBehaviour {

    public TextMeshPro textObject;
    public GameObject panel;

    public Sprite[] panelsTemplates;
    public GameObject[] buttonsTemplates; 

    public txt_Message textData;
    public GameObject container;

    public TMessageKind kind;

    public TMessageName msgName;

    // Use this for initialization
    void Start () {
        // This name is what KillAllMessageObjects searches for.
        container.name = "Message";

        // Scale text
        float scale = Camera.main.orthographicSize / 5.4f;

        // Scale follows the camera's orthographic size against a base of 5.4, so the message
        // covers the same share of the screen; for example, size 10.8 gives 2.
        container.transform.localScale = new Vector3(scale, scale, 1);

        // Change position
        Transform t = Camera.main.transform;
        container.transform.position = new Vector3(t.position.x, t.position.y, 0);


        // Set text
        textObject.text = textData.text;

        // Two kinds fill a format placeholder in the text: the unlock screen uses the in-app price
        // and the offerwall uses the earned level count. Other kinds keep the text as it is.
        switch (kind) {
            case TMessageKind.UnlockScreen : {
                    textObject.text = string.Format(textData.text,s_InApp.GetPrice());
                    break;
                }
            case TMessageKind.Offerwall : {
                textObject.text = string.Format(textData.text, s_Supersonic.GetEarnedLevels());
                    break;
                }
        }

        // template is 1-based, so template 1 uses panelsTemplates[0].
        panel.GetComponent<SpriteRenderer>().sprite = panelsTemplates[textData.template-1];

        // Set panel style
        textObject.fontSize = textData.fontSize;
        textObject.characterSpacing = textData.spacing;
        textObject.lineSpacing = textData.leading;
        textObject.alignment = s_Text.Aligment(textData.alignmentX, textData.alignmentY);
        textObject.enableWordWrapping = textData.wordWrap;
        panel.transform.localScale = new Vector3(textData.scale.x, textData.scale.y, 1);
        textObject.transform.localPosition = textObject.transform.localPosition + new Vector3(textData.offSet.x, textData.offSet.y, 0);

        // The text box grows one unit per template step from 2.2, so template 3 gives 4.2, and its
        // width tracks the panel's horizontal scale.
        textObject.textContainer.height = 2.2f + (textData.template - 1) * 1.0f;
        textObject.textContainer.width = 3.5f * textData.scale.x;

        GetComponent<Animator>().Rebind();
        // Unscaled time lets the message animate while Time.timeScale is 0, as it is when the
        // pause menu is open.
        GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    // View even handler
    public void OpenEvent() {
        s_Common.isMessageNow = 2;
    }

    // Hide even handler
    public void HideEvent() {
        s_Common.isMessageNow = 0;
        Destroy(transform.parent.gameObject);
    }

    public bool Close() {
        if (s_Common.isMessageNow == 2) {
            GetComponent<Animator>().Play("message_hide_1");
            s_Common.isMessageNow = 3;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so each message is deactivated first and Find
    /// moves on to the next; the 333-pass cap stops the loop from spinning forever.
    /// </summary>
    static public void KillAllMessageObjects() {
        bool ok = false;
        int i = 0;

        while (ok == false) {
            GameObject go = GameObject.Find("Message");
            if (go != null) {
                go.SetActive(false);
                Destroy(go);
            } else {
                ok = true;
            }

            i++;
            if (i > 333) {
                ok = true;
            }
        }
    }
}
