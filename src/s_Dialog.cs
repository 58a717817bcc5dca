/*
 * Shows the entries of dialogsData one at a time, each with styled text, a voice clip and a
 * character avatar. FirstDialog opens the first entry, and NextDialog plays the hide animation.
 * HideEvent then advances index and opens the next entry, or, after the last one, hides the panel,
 * resets index and starts the popup's show event. s_Common.isDialogNow tracks 1 opening, 2 open, 3
 * hiding and 0 none. OpenEvent starts the avatar's speak animation and voice, and Update returns
 * the avatar to idle when the voice stops.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class s_Dialog : MonoBehaviour {
	private int index;
	
	public TextMeshPro textObject;
	public txt_Dialog dialogData;
	
	public List<txt_Dialog> dialogsData;
	public GameObject avatar;
	public s_DialogAvatar sAvatar;
	public AudioSource voice;
	
	public GameObject[] pAvatars;
	public AudioClip[] pVoices;
	
	public void AssignDialog(txt_Dialog iDialog) {
		dialogData = iDialog;
		
		textObject.text = iDialog.text;
		textObject.fontSize = iDialog.fontSize; 
		textObject.characterSpacing = iDialog.spacing;
		textObject.lineSpacing = iDialog.leading;
		textObject.alignment = s_Text.Aligment(iDialog.alignmentX, iDialog.alignmentY);
		
		textObject.enableWordWrapping = iDialog.wordWrap;
		
		//voice
		voice.clip = pVoices[dialogData.Voice-1];
		
		//ava
		Transform tr = avatar.transform;
		// The old avatar's transform is read before Destroy so that the new instance takes its
		// parent, position and scale.
		Destroy(avatar);
		avatar = Instantiate(pAvatars[dialogData.Character-1])as GameObject;
		avatar.transform.parent = tr.parent;
		avatar.transform.position = tr.position;
		avatar.transform.localScale = tr.localScale;
		avatar.name = "Avatar";
		
		sAvatar = avatar.GetComponent<s_DialogAvatar>();
		
		sAvatar.speakAnim.speed = dialogData.SpeakSpeed;
		
		//aligment
		Transform textTransform = textObject.transform;
		
		// Direction 0 puts the text at local x 0.75 and any other value puts it at -0.75, before
		// the entry's offset is added.
		if (dialogData.Direction == 0) {
			textTransform.localPosition =  new Vector3( 0.75f, textTransform.localPosition.y, 1);
		} else {
			textTransform.localPosition =  new Vector3(-0.75f, textTransform.localPosition.y, 1);
		}
		
		textTransform.localPosition += new Vector3 (iDialog.offSet.x, iDialog.offSet.y, 0);
	}
	
	public bool FirstDialog() {
		if ((dialogsData != null) && (dialogsData.Count > 0)) {
			AssignDialog (dialogsData[0]);
			
			this.gameObject.SetActive(true);
			Animator anim = GetComponent<Animator>();
			
			if (dialogData.Direction == 0) {
				anim.Play("dialog_open_left");
				
				s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_dialog_panel, s_Audio.instance.clips.clip_dialog_panel[0]);
			} else {
				anim.Play("dialog_open_right");
				
				s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_dialog_panel, s_Audio.instance.clips.clip_dialog_panel[1]);
			}
			// Advances the animator at once so the open animation starts from this frame.
			anim.Update(Time.deltaTime);
			
			s_Common.isDialogNow = 1;
			
			return true;
		} else {
			s_Common.isDialogNow = 0;
			
			return false;
		}
	}
	public void NextDialog() {
		s_Common.isDialogNow = 3;
		
		Animator anim = GetComponent<Animator>();
		
		// Forces the Stoped state and evaluates it before the hide animation is chosen.
		anim.Play("Stoped");
		anim.Update(Time.deltaTime);
		
		if (dialogData.Direction == 0) {
			anim.Play("dialog_hide_left");
		} else {
			anim.Play("dialog_hide_right");
		}
		anim.Update(Time.deltaTime);
	}
	
	public void OpenEvent() {
		s_Common.isDialogNow = 2;
		
		sAvatar.isAnimating = true;
		sAvatar.speakAnim.Play("Speak");
		voice.Play();
	}
	void Update() {
		if ((voice != null) && (!voice.isPlaying) &&
			(sAvatar.isAnimating)) {
			
			sAvatar.isAnimating = false;
			sAvatar.speakAnim.Play("Idle");
		}
	}
	public void HideEvent() {
		index++;
		if (dialogsData.Count > index) {
			AssignDialog(dialogsData[index]);
			
			Animator anim = GetComponent<Animator>();
			
			anim.Play("Stoped");
			anim.Update(Time.deltaTime);
			
			if (dialogData.Direction == 0) {
				anim.Play("dialog_open_left");
				
				s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_dialog_panel, s_Audio.instance.clips.clip_dialog_panel[0]);
			} else {
				anim.Play("dialog_open_right");
				
				s_Audio.instance.PlaySfx(s_Audio.instance.sfx.sfx_dialog_panel, s_Audio.instance.clips.clip_dialog_panel[1]);
			}
			anim.Update(Time.deltaTime);
			
			s_Common.isDialogNow = 1;
		} else {
			s_Common.isDialogNow = 0;
			
			this.gameObject.SetActive(false);
			index = 0;
			
			transform.parent.GetComponent<s_GameInterface>().popup.GetComponent<s_Popup>().StartShowEvent(true);
		}
	}
}
