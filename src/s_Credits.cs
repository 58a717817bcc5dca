/*
 * Builds a credits list from s_Text.credits at start, one text object per title and per name,
 * stacked downward. While enabled it scrolls them upward in unscaled time and fades lines outside
 * the band between minY and maxY. DoOpen, OpenEvent, DoClose and HideEvent move
 * s_Common.isCreditsNow through 1 (opening), 2 (open), 3 (hiding) and 0 (closed).
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class s_Credits : MonoBehaviour {
	public bool enabled;
	public float speed;
	public float leadingName, leadingTitle, leadingBlock;
	public float startY, minY, maxY;
	
	private int strCount;
	/// <summary>
	/// Total downward distance used by the generated lines; it also sets how far the list scrolls
	/// before it wraps.
	/// </summary>
	private float offSet;
	public GameObject titleCaption, panel, scrollObject;
	public Transform scrollObjectTransform;
	public GameObject pTitle, pName;
	private List<Transform> trList = new List<Transform>();
	private List<TextMeshPro> trText = new List<TextMeshPro>();
	
	public Animator anim;
	
	public void DoOpen() {
		enabled = true;
		// Restarts the scroll from the top each time the credits open.
		scrollObjectTransform.localPosition = new Vector3(0, startY, 0);
		
		s_Common.isCreditsNow = 1;
		anim.Play("credits_open");
	}
	public void DoClose() {
		s_Common.isCreditsNow = 3;
		anim.Play("credits_hide");
	}
	
	public void OpenEvent() {
		s_Common.isCreditsNow = 2;		
	}
	public void HideEvent() {
		enabled = false;
		panel.SetActive(false);
		
		s_Common.isCreditsNow = 0;
	}
	
	void Start () {
		s_Text.AssignText(titleCaption, s_Text.credits_title);
		GenerateCredits();
	}
	void Update () {
		if (enabled) {
			scrollObjectTransform.localPosition += new Vector3(0, speed * Time.unscaledDeltaTime, 0);
			
			// Once the list has scrolled past its full height plus 6 units, it jumps back to
			// startY and repeats.
			if (scrollObjectTransform.localPosition.y > offSet+6) {
				scrollObjectTransform.localPosition = new Vector3(0, startY, 0);
			}
			
			//segment visibility 
			float alpha = 0;
			for (int i = 0; i < strCount; i++) {
				if (trList[i].position.y < minY) {
					float value = minY - trList[i].position.y;
					
					if (value>1) value = 1;
					else if (value < 0) value = 0;
					
					alpha = 1 - value;
					trText[i].color = new Color(trText[i].color.r, trText[i].color.g, trText[i].color.b, alpha);
				} else if (trList[i].position.y > maxY) {
					float value = trList[i].position.y - maxY;
					
					if (value>1) value = 1;
					else if (value < 0) value = 0;
					
					alpha = 1 - value;
					trText[i].color = new Color(trText[i].color.r, trText[i].color.g, trText[i].color.b, alpha);
				} else {
					trText[i].color = new Color(trText[i].color.r, trText[i].color.g, trText[i].color.b, 1);
				}
			}
		}
	}
	void GenerateCredits () {
		strCount = 0;
		Transform scroll = scrollObject.transform;
		int	 t_max = s_Text.credits.Count;
		for (int t = 0; t < t_max; t++) {
			GameObject c_title = Instantiate(pTitle);
			c_title.name = "title";
			Transform co_title = c_title.transform;
			co_title.parent = scroll;
			co_title.localScale = new Vector3(0.625f, 0.625f, 1);
			TextMeshPro title = c_title.GetComponent<TextMeshPro>();
			title.text = s_Text.credits[t].title;
			title.ForceMeshUpdate();
			
			// A title adds both leadings, so it sits further below the line before it than names
			// sit below each other; for example, leadingName 0.5 and leadingTitle 0.3 give a 0.8
			// gap.
			offSet += leadingName + leadingTitle;
			co_title.localPosition = new Vector3(0, startY - offSet, 0);
			
			trList.Add(co_title);
			trText.Add(title);
			strCount++;
			
			List<string> names = s_Text.credits[t].names;
			int n_max = names.Count;
			for (int n = 0; n < n_max; n++) {
				GameObject c_name = Instantiate(pName);
				c_name.name = "name";
				Transform co_name = c_name.transform;
				
				co_name.parent = scroll;
				co_name.localScale = new Vector3(0.625f, 0.625f, 1);
				TextMeshPro name = c_name.GetComponent<TextMeshPro>();
				name.text = names[n];
				name.ForceMeshUpdate();
				
				offSet += leadingName;
				co_name.localPosition = new Vector3(0, startY - offSet, 0);
				
				trList.Add(co_name);
				trText.Add(name);
				strCount++;
			}
			
			// Extra gap after each block of names.
			offSet += leadingBlock;
		}
	}
}
