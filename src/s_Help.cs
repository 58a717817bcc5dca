/*
 * Runs a paged help panel of seven pages, each a slot object holding three texts, filled once in
 * Start from help_texts in order. Opening, closing and page turns play animations. Animation
 * events then advance s_Common.isHelpNow (1 opening, 2 shown, 3 hiding, 0 hidden, 4 turning) and
 * swap the visible page.
 */
using UnityEngine;
using TMPro;

public class s_Help : MonoBehaviour {

    public GameObject[] slots;

    public TextMeshPro pageText;

    public GameObject titleObj;

    public s_Button rightButton;
    public s_Button leftButton;

    public Animator anim;

    private int page;

    private int maxPage = 6;
    private int maxIndex;
    private int[] helpAvaliableIndexes = { 0, 0, 0, 1, 3, 5, 6, 6, 8, 9, 11, 12, 14, 18, 19, 21, 21, 23, 31, 36, 44 };

	// Use this for initialization
	void Start () {
        s_Text.AssignText(titleObj, s_Text.help_title);

        int index = 0;
        // Pages 0 to maxPage with three slots each consume help_texts[0] through help_texts[20],
        // so slots needs seven entries and help_texts at least 21.
        for (int i = 0; i <= maxPage; i++) {
            for (int j = 1; j <= 3; j++) {
                GameObject go = slots[i].transform.Find("slot_" + j).transform.Find("Text").gameObject;
                s_Text.AssignText(go, s_Text.help_texts[index]);
                index++;
            }
        }
	}

    public void DoOpen() {
        FirstPage();
        s_Common.isHelpNow = 1;
        anim.Play("help_open");
    }

    public void DoClose() {
        s_Common.isHelpNow = 3;
        anim.Play("help_hide");
    }

    // Animation's event. Called when panel is showen
    public void OpenEvent() {
        s_Common.isHelpNow = 2;
    }

    // Animation's event. Called when panel is hidden
    public void HideEvent() {
        s_Common.isHelpNow = 0;
    }

    /// <summary>
    /// The bound check stops a turn past the last page. The page itself changes in RightPageEvent
    /// when the animation fires it, not here.
    /// </summary>
    public void DoRightPage() {
        if (page < maxPage) {
            s_Common.isHelpNow = 4;
            anim.Play("help_right");
        }
    }

    public void DoLeftPage() {
        if (page > 0) {
            s_Common.isHelpNow = 4;
            anim.Play("help_left");
        }
    }

    /// <summary>
    /// Shows the new page before hiding the old one. isHelpNow stays 4 until FinishPageEvent sets
    /// it back to 2.
    /// </summary>
    public void RightPageEvent() {
        page++;
        slots[page].SetActive(true);
        slots[page - 1].SetActive(false);

        UpdatePageText();
        UpdateButtonsStates();
    }

    public void LeftPageEvent() {
        page--;
        slots[page].SetActive(true);
        slots[page + 1].SetActive(false);

        UpdatePageText();
        UpdateButtonsStates();
    }

    /// <summary>
    /// Runs on each open, so the panel always starts at the first page with only that slot active.
    /// </summary>
    private void FirstPage() {
        page = 0;
        for (int i = 0; i <= maxPage; i++) {
            slots[i].SetActive(false);
        }
        slots[0].SetActive(true);

        UpdatePageText();
        UpdateButtonsStates();
    }

    public void FinishPageEvent() {
        s_Common.isHelpNow = 2;
    }

    private void UpdatePageText() {
        // Shows the 1-based page over the total; for example, page 0 shows "1/7".
        pageText.text = (page+1) + "/" + (maxPage+1);
    }

    private void UpdateButtonsStates() {
        if (page >= maxPage) {
            rightButton.SetEnabled(false);
        } else {
            rightButton.SetEnabled(true);
        }

        if (page <= 0) {
            leftButton.SetEnabled(false);
        } else {
            leftButton.SetEnabled(true);
        }
    }
}
