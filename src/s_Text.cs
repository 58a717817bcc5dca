/*
 * Holds every localised UI string as a serializable record of text plus layout settings, kept in
 * static fields of s_Text. At startup LoadTexts picks an XML file from Resources by system
 * language. It walks the root's section elements by name and hands each named child to a Load
 * overload, which fills an existing record in place. AssignText later pushes a record's values
 * onto a TextMeshPro object. GetTask1Text and GetTask2Text build formatted copies so the loaded
 * templates stay unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using TMPro;

#region Scrips

/// <summary>
/// Base text record; AssignText copies these fields onto a TextMeshPro component and the ref
/// overload copies them between records.
/// </summary>
[System.Serializable]
public class txt_Text{
	
	public string text = string.Empty;
	public float fontSize = 6;
	public float spacing;
	public float leading;
	/// <summary>
	/// Alignment codes run 0 to 2 on each axis, and Aligment maps them, so the 1/1 defaults give a
	/// centred text.
	/// </summary>
	public int alignmentX = 1;
	public int alignmentY = 1;
	public bool wordWrap = true;
	/// <summary>
	/// AssignText adds this to the object's local position rather than setting it.
	/// </summary>
	public Vector2 offSet;
}

/// <summary>
/// Message-box record. It adds a template number and a scale that Load reads from the "Template"
/// attribute and the "Scale" element.
/// </summary>
[System.Serializable]
public class txt_Message{
	
	public string text = string.Empty;
	public int template = 3;
	public float fontSize = 6;
	public float spacing;
	public float leading;
	public int alignmentX = 1;
	public int alignmentY = 1;
	public bool wordWrap = true;
	/// <summary>
	/// The field starts at (0,0), but Load passes (2,2) as the default argument when it fills this
	/// from XML.
	/// </summary>
	public Vector2 scale;
	public Vector2 offSet;

}

/// <summary>
/// Button record. It has the same fields as the message record plus a separate text scale.
/// </summary>
[System.Serializable]
public class txt_Button{
	
	public string text = string.Empty;
	public int template = 3;
	public float fontSize = 6;
	public float spacing;
	public float leading;
	public int alignmentX = 1;
	public int alignmentY = 1;
	public bool wordWrap = true;
	public Vector2 scale;
	/// <summary>
	/// Load passes (0.5, 0.5) as the default argument for this one, unlike the (2,2) used for
	/// scale.
	/// </summary>
	public Vector2 textScale;
	public Vector2 offSet;
}



/// <summary>
/// One dialog line of a level. Load reads its settings from a capitalised "Parameters" element,
/// together with character, voice, direction and speaking speed.
/// </summary>
[System.Serializable]
public class txt_Dialog{
	
	public string text = string.Empty;
	public int Character = 1;
	public int Voice = 1;
	public int Direction = 0;
	public float SpeakSpeed = 1f;
	public float fontSize = 6;
	public float spacing;
	public float leading;
	public int alignmentX = 1;
	public int alignmentY = 1;
	public bool wordWrap = true;
	public Vector2 scale;
	public Vector2 offSet;
}

/// <summary>
/// One element of a tutorial page. Besides the text layout it carries a position and a z value, all
/// read from a "Parameters" element.
/// </summary>
[System.Serializable]
public class txt_Tutorial{
	
	public string text = string.Empty;
	public int template = 3;
	public float fontSize = 6;
	public float spacing;
	public float leading;
	public int alignmentX = 1;
	public int alignmentY = 1;
	public bool wordWrap = true;
	public int z;
	/// <summary>
	/// Load passes (2,2) as the default argument here, the same as for scale.
	/// </summary>
	public Vector2 pos;
	public Vector2 scale;
	public Vector2 offSet;
}

/// <summary>
/// One credits block: a title plus names in XML child order.
/// </summary>
[System.Serializable]
public class txt_Credit{
	
	public string title = string.Empty;
	public List<string> names = new List<string>();
}


#endregion

/// <summary>
/// Static store for all loaded strings. Fields stay at their initial values until LoadTexts reaches
/// the matching section.
/// </summary>
public class s_Text {
	
	/// <summary>
	/// Set only after LoadTexts has walked every section. An exception during loading leaves it
	/// false.
	/// </summary>
	public static bool textWereLoaded = false;

	#region Assigne

	/// <summary>
	/// Its values equal the class defaults, so it matches a freshly constructed txt_Text.
	/// </summary>
	public static txt_Text txt_Text_Empty = new txt_Text (){text = string.Empty, fontSize = 6, alignmentX = 1, alignmentY = 1, wordWrap = true, offSet = new Vector2(0, 0)};

	//***Main Menu***
	public static txt_Text MM_Start_button = new txt_Text ();
	/// <summary>
	/// These two are txt_Button, so overload resolution sends them to the button Load, which reads
	/// scale and textScale. Start_button above is txt_Text, so only text layout is read for it.
	/// </summary>
	public static txt_Button MM_Buy_button = new txt_Button ();
	public static txt_Button MM_MoreGames_button = new txt_Button ();

	//***Options***
	public static txt_Text Options_Title = new txt_Text ();
	public static txt_Text Options_Music_Volume = new txt_Text ();
	public static txt_Text Options_SoundFx_Volume = new txt_Text ();
	public static txt_Text Options_Tutorial = new txt_Text ();
	public static txt_Button Options_Credits_button  = new txt_Button ();
	public static txt_Button Options_Reset_button  = new txt_Button ();
	public static txt_Button Options_Back_button  = new txt_Button ();

	//***Awards
	public static txt_Text Awards_Title = new txt_Text ();
	/// <summary>
	/// Slots are null until the Awards section runs. LoadTexts fills index i from element
	/// "Awards_Text_" + (i + 1), so Awards_Text_1 lands in slot 0.
	/// </summary>
	public static txt_Text[] Awards_Texts = new txt_Text[10];

	//***InterfacePanel***
	public static txt_Button Panel_Menu_button = new txt_Button ();
	public static txt_Button Panel_Task_button = new txt_Button ();
	
	//***Pop-up***
	public static txt_Text Popap_SaveNestlings_1 = new txt_Text ();//$int[taskValue] Nestlings - Task 1
	public static txt_Text Popap_Boss_1 = new txt_Text ();	// ... - Boss mission text


    //
    // Результаты уровня
    //

    // TITLES
    public static txt_Text result_title = new txt_Text();
    public static txt_Text result_score = new txt_Text(); // Set score "Очки"
    public static txt_Text result_award = new txt_Text();
    public static txt_Text result_nestlings_saved = new txt_Text(); // Гнездышки спасены(Flags)
    public static txt_Text result_boss_defeated = new txt_Text(); // Босс побежден! (BOSS DEFEATED)
    public static txt_Text result_boss_not_defeated = new txt_Text(); // Кот не побежден! (BOSS NOT DEFEATED)
    public static txt_Text result_task_completed = new txt_Text(); // Победа! (Task_1 + task BOSS) completed - все условия выполнены? NextLevel. (WIN)
    public static txt_Text result_gameover = new txt_Text(); // Поражение :( (GAME OVER)
    public static txt_Text result_task_uncompleted = new txt_Text(); // Что то невышло... (некоторые условия невыполненны, но потенциально можно вернутся. Just a tip, NOT GAME OVER)(SEERED LITTLE WINGED)
    
    //TASK
    public static txt_Text[] result_tasks = new txt_Text[12];
    /// <summary>
    /// Six colour names each, read from one-based elements (result_task_color_1 goes to index 0).
    /// GetTask2Text indexes them with taskAdditionalValue − 1, so that value must lie in 1 to 6.
    /// </summary>
    public static string[] result_task_colors = new string[6];
    public static string[] result_task11_colors = new string[6];
    //Task list for Results screen

    //BUTTONS
    public static txt_Button result_button_continue = new txt_Button();
    public static txt_Button result_button_replay = new txt_Button();
    //result_button_continue Продолжить (continue)
    //result_button_replay Еще разок...(replay, btn = I will succeed, TEXT = It's just scratch)


    //***Map***
    public static txt_Button Map_Start_button = new txt_Button ();
	public static txt_Text Map_Level_Title = new txt_Text ();
	public static txt_Button Map_MoreGames_button = new txt_Button ();

	//***Messages***
	public static txt_Message msg_ays_exitgame = new txt_Message();
	public static txt_Message msg_options_reset = new txt_Message ();
	public static txt_Message msg_ays_igm_restart = new txt_Message ();
	public static txt_Message msg_ays_igm_map = new txt_Message ();
	public static txt_Message msg_ays = new txt_Message ();
	public static txt_Message msg_unlock = new txt_Message ();
	public static txt_Message msg_nagscreen = new txt_Message ();
	public static txt_Message msg_offerwall = new txt_Message ();
	public static txt_Message msg_rate = new txt_Message ();

	public static txt_Button msg_button_continue = new txt_Button ();
	public static txt_Button msg_button_yes = new txt_Button ();
	public static txt_Button msg_button_no = new txt_Button ();
	public static txt_Button msg_button_ok = new txt_Button ();
	public static txt_Button msg_button_cancel = new txt_Button ();
	public static txt_Button msg_button_buy= new txt_Button ();
	public static txt_Button msg_button_earn= new txt_Button ();
	public static txt_Button msg_button_offers= new txt_Button ();
	public static txt_Button msg_button_rate= new txt_Button ();
	public static txt_Button msg_button_nothanks= new txt_Button ();
	public static txt_Button msg_button_remindlater= new txt_Button ();

	//***InGameMenu***
	public static txt_Text igm_title = new txt_Text ();
	public static txt_Button igm_button_continue = new txt_Button ();
	public static txt_Button igm_button_restart = new txt_Button ();
	public static txt_Button igm_button_options = new txt_Button ();
	public static txt_Button igm_button_help = new txt_Button ();
	public static txt_Button igm_button_exit= new txt_Button ();


    //***Help***
    public static txt_Text help_title = new txt_Text ();
    /// <summary>
    /// Unlike the other arrays, these are filled from zero-based names help_0 to help_20.
    /// </summary>
    public static txt_Text[] help_texts = new txt_Text[21];

    //***Dialogs***
    public static string Nestling_1_Variation_1;
    public static string Nestling_1_Variation_max;
    /// <summary>
    /// One list per level, sized from s_Levels_data.cLevels. A level with no dialog_N_1 element
    /// keeps a null entry rather than an empty list. tutorials and credits below likewise stay null
    /// until their sections load.
    /// </summary>
    public static List<txt_Dialog>[] dialogs;

    //***Tutorial***
    public static List<List<txt_Tutorial>> tutorials;


    //***Credits***
    public static txt_Text credits_title = new txt_Text ();
    /// <summary>
    /// Holds only "credit" children, in document order. The credits_title element is loaded
    /// separately.
    /// </summary>
    public static List<txt_Credit> credits;


    //***Videos***
    public static txt_Text video_skip = new txt_Text ();

    #endregion

	#region Functions

	//***Aligment***
	public static TextAlignmentOptions Aligment(int iX, int iY){

		// iY picks the row (0 top, 1 middle, 2 bottom) and iX the column (0 left, 1 centre, 2
		// right). Any value outside 0 to 2 on either axis leaves TopLeft; for example (1,1) gives
		// Center, but (3,1) gives TopLeft.
		TextAlignmentOptions _align = TextAlignmentOptions.TopLeft;
				
		switch (iY) {
		case 0:
			{
				switch(iX){
				case 0:
					_align = TextAlignmentOptions.TopLeft;
					break;
				case 1:
					_align = TextAlignmentOptions.Top;
					break;
				case 2:
					_align = TextAlignmentOptions.TopRight;
					break;
				}
				break;
			}

		// The middle row uses Midline alignments on the sides and Center in the middle.
		case 1:
			{
				switch(iX){
				case 0:
					_align = TextAlignmentOptions.MidlineLeft;
					break;
				case 1:
					_align = TextAlignmentOptions.Center;
					break;
				case 2:
					_align = TextAlignmentOptions.MidlineRight;
					break;
				}
				break;
			}

		case 2:
			{
				switch(iX){
				case 0:
					_align = TextAlignmentOptions.BottomLeft;
					break;
				case 1:
					_align = TextAlignmentOptions.Bottom;
					break;
				case 2:
					_align = TextAlignmentOptions.BottomRight;
					break;
				}
				break;
			}
		}

		return _align;
	}

	//***Assign Text To Object***
	public static void AssignText(GameObject iObject, txt_Text iText){

		// The object must carry a TextMeshPro component; otherwise _tmp is null and the first
		// assignment throws.
		TextMeshPro _tmp = iObject.GetComponent<TextMeshPro>();

		_tmp.text = iText.text;
		_tmp.fontSize = iText.fontSize;
		_tmp.characterSpacing = iText.spacing;
		_tmp.lineSpacing = iText.leading;

		// Alignment codes are converted here, so the XML stores plain numbers rather than enum
		// names.
		_tmp.alignment = Aligment(iText.alignmentX, iText.alignmentY);

		_tmp.enableWordWrapping = iText.wordWrap;

		Transform _trans = _tmp.transform;
		// Adds to the current position, so applying a record twice to the same object shifts it by
		// twice the offset.
		_trans.localPosition += new Vector3(iText.offSet.x, iText.offSet.y, 0);
	}

	/// <summary>
	/// Copies field by field into the existing instance, so textA keeps its identity while textB
	/// stays untouched. Both GetTask methods rely on this to format a copy.
	/// </summary>
	public static void AssignText(ref txt_Text textA, txt_Text textB){
		textA.text = textB.text;
		textA.fontSize = textB.fontSize;
		textA.spacing = textB.spacing;
		textA.leading = textB.leading;
		textA.alignmentX = textB.alignmentX;
		textA.alignmentY = textB.alignmentY;
		textA.wordWrap = textB.wordWrap;
		textA.offSet = textB.offSet;
	}
	
	//***GetFileName***
	private static string GetLocalizationFileName(){
		
		// Falls back to English for any system language other than the four checked below.
		string _name = "en";
		
		if(Application.systemLanguage == SystemLanguage.Russian)_name = "ru";
		else if(Application.systemLanguage == SystemLanguage.German)_name = "de";
        else if(Application.systemLanguage == SystemLanguage.French) _name = "fr";
        else if (Application.systemLanguage == SystemLanguage.Spanish) _name = "es";


        // A non-empty debug language overrides the system choice. Its value is used as the file
        // name unchanged.
        if (s_Common.debug_language != string.Empty) _name = s_Common.debug_language;

		return _name;
	}

	//***Load Texts***
	public static void LoadTexts(){

		// For example, a German system resolves to "tData/Common/de". The text asset must exist
		// under Resources, or _Asset is null and reading its text throws.
		XmlDocument _doc = new XmlDocument();
		TextAsset _Asset = (TextAsset)Resources.Load("tData/Common/" +	GetLocalizationFileName());
		_doc.LoadXml(_Asset.text);
		// Index 1 skips the document's first node, so the file must have exactly one node, such as
		// an XML declaration, ahead of the root element.
		XmlNode _root = _doc.ChildNodes[1];
		// Sections are matched by element name, and any unknown name is ignored. A repeated
		// section loads again and overwrites the earlier values.
		for (int node = 0; node < _root.ChildNodes.Count; node++) {
			
			XmlNode _node = _root.ChildNodes[node];

			// Each looked-up child element and its attributes node must exist in the file; a
			// missing one is dereferenced as null here and in the Load overloads.
			if(_node.Name == "Words_Variations"){
				 
				// Singular and plural word forms, later inserted by GetTask1Text depending on the
				// nestling count.
				Nestling_1_Variation_1 = F.TryParseString(_node.SelectSingleNode("Nestling_1_Variation_1").Attributes["string"], string.Empty);
				Nestling_1_Variation_max = F.TryParseString(_node.SelectSingleNode("Nestling_1_Variation_max").Attributes["string"], string.Empty);

			}else
			
			//***MainMenu***
			if(_node.Name == "MainMenu"){
				
				Load(_node.SelectSingleNode("Start_button"), ref MM_Start_button);
				Load(_node.SelectSingleNode("Buy_button"), ref MM_Buy_button);
				Load(_node.SelectSingleNode("MoreGames_button"), ref MM_MoreGames_button);
				
			}else
			
			//***Options***
			if(_node.Name == "Options"){
				
				Load(_node.SelectSingleNode("Options_Title"), ref Options_Title);
				Load(_node.SelectSingleNode("Options_Music_Volume"), ref Options_Music_Volume);
				Load(_node.SelectSingleNode("Options_SoundFx_Volume"), ref Options_SoundFx_Volume);
				Load(_node.SelectSingleNode("Options_Tutorial"), ref Options_Tutorial);
				
				Load(_node.SelectSingleNode("Options_Credits_button"), ref Options_Credits_button);
				Load(_node.SelectSingleNode("Options_Reset_button"), ref Options_Reset_button);
				Load(_node.SelectSingleNode("Options_Back_button"), ref Options_Back_button);
				
			}else

			//***Awards***
			if(_node.Name == "Awards"){
				Load(_node.SelectSingleNode("Awards_Title"), ref Awards_Title);

				// Each slot gets a fresh record first, because Load writes into the instance it is
				// given and never creates one.
				for(int i = 0; i < 10; i++){
					Awards_Texts[i] = new txt_Text();
					Load(_node.SelectSingleNode("Awards_Text_" + (i + 1)), ref Awards_Texts[i]);
				}
			}else
			
			//***Interface***
			if(_node.Name == "Interface"){

                //panel
                #region panel
                Load(_node.SelectSingleNode("Menu_button"), ref Panel_Menu_button);
				Load(_node.SelectSingleNode("Task_button"), ref Panel_Task_button);

				//***Popap***
				Load(_node.SelectSingleNode("Popap_SaveNestlings_1"), ref Popap_SaveNestlings_1);
				Load(_node.SelectSingleNode("Popap_Boss_1"), ref Popap_Boss_1);
                #endregion

                //result
                #region  result level
                Load(_node.SelectSingleNode("result_title"), ref result_title);
                Load(_node.SelectSingleNode("result_score"), ref result_score);
                Load(_node.SelectSingleNode("result_award"), ref result_award);
                Load(_node.SelectSingleNode("result_nestlings_saved"), ref result_nestlings_saved);
                Load(_node.SelectSingleNode("result_boss_defeated"), ref result_boss_defeated);
                Load(_node.SelectSingleNode("result_boss_not_defeated"), ref result_boss_not_defeated);
                Load(_node.SelectSingleNode("result_task_completed"), ref result_task_completed);
                Load(_node.SelectSingleNode("result_gameover"), ref result_gameover);
                Load(_node.SelectSingleNode("result_task_uncompleted"), ref result_task_uncompleted);

                // Element names are one-based, so result_task_1 fills index 0. GetTask2Text
                // reverses this with taskIndex − 1.
                for (int i = 0; i < 12; i++)
                {
                    result_tasks[i] = new txt_Text();
                    Load(_node.SelectSingleNode("result_task_" + (i + 1)), ref result_tasks[i]);
                }
                // Read as bare strings from a "string" attribute, with no layout parameters.
                for (int i = 0; i < 6; i++)
                {
                    result_task_colors[i] = F.TryParseString(_node.SelectSingleNode("result_task_color_" + (i + 1)).Attributes["string"], string.Empty);
                }
                for (int i = 0; i < 6; i++)
                {
                    result_task11_colors[i] = F.TryParseString(_node.SelectSingleNode("result_task11_color_" + (i + 1)).Attributes["string"], string.Empty);
                }
                //button
                Load(_node.SelectSingleNode("result_button_continue"), ref result_button_continue);
                Load(_node.SelectSingleNode("result_button_replay"), ref result_button_replay);
                #endregion
            }else


			//***Map***
			if(_node.Name == "Map"){
				
				Load(_node.SelectSingleNode("Map_Start_button"), ref Map_Start_button);
				Load(_node.SelectSingleNode("Map_Level_Title"), ref Map_Level_Title);
				Load(_node.SelectSingleNode("Map_MoreGames_button"), ref Map_MoreGames_button);
				
			}else
			
			//***Messages***
			if(_node.Name == "Messages"){
				
				Load(_node.SelectSingleNode("msg_ays_exitgame"), ref msg_ays_exitgame);
				Load(_node.SelectSingleNode("msg_options_reset"), ref msg_options_reset);
				Load(_node.SelectSingleNode("msg_ays_igm_restart"), ref msg_ays_igm_restart);
				Load(_node.SelectSingleNode("msg_ays_igm_map"), ref msg_ays_igm_map);
				Load(_node.SelectSingleNode("msg_ays"), ref msg_ays);
				
				Load(_node.SelectSingleNode("msg_unlock"), ref msg_unlock);
				Load(_node.SelectSingleNode("msg_nagscreen"), ref msg_nagscreen);
				Load(_node.SelectSingleNode("msg_offerwall"), ref msg_offerwall);
				
				Load(_node.SelectSingleNode("msg_rate"), ref msg_rate);
				
				Load(_node.SelectSingleNode("msg_button_continue"), ref msg_button_continue);
				Load(_node.SelectSingleNode("msg_button_yes"), ref msg_button_yes);
				Load(_node.SelectSingleNode("msg_button_no"), ref msg_button_no);
				Load(_node.SelectSingleNode("msg_button_ok"), ref msg_button_ok);
				Load(_node.SelectSingleNode("msg_button_cancel"), ref msg_button_cancel);
				Load(_node.SelectSingleNode("msg_button_buy"), ref msg_button_buy);
				Load(_node.SelectSingleNode("msg_button_earn"), ref msg_button_earn);
				Load(_node.SelectSingleNode("msg_button_offers"), ref msg_button_offers);
				Load(_node.SelectSingleNode("msg_button_rate"), ref msg_button_rate);
				Load(_node.SelectSingleNode("msg_button_nothanks"), ref msg_button_nothanks);
				Load(_node.SelectSingleNode("msg_button_remindlater"), ref msg_button_remindlater);
				
			}else
			
			//***InGameMenu***
			if(_node.Name == "InGameMenu"){

				Load(_node.SelectSingleNode("igm_title"), ref igm_title);
				
				Load(_node.SelectSingleNode("igm_button_continue"), ref igm_button_continue);
				Load(_node.SelectSingleNode("igm_button_restart"), ref igm_button_restart);
				Load(_node.SelectSingleNode("igm_button_options"), ref igm_button_options);
				Load(_node.SelectSingleNode("igm_button_help"), ref igm_button_help);
				Load(_node.SelectSingleNode("igm_button_exit"), ref igm_button_exit);
				
			}else

			//***Help***
			if(_node.Name == "Help"){
				
				Load(_node.SelectSingleNode("help_title"), ref help_title);

				for(int i = 0; i < 21; i++){
					help_texts[i] = new txt_Text();
					Load(_node.SelectSingleNode("help_" + i ), ref help_texts[i]);
				}
			}else

			//***Dialogs***
			if(_node.Name == "Dialogs"){

				// The number of dialog slots comes from the level data, not from the XML, so
				// dialogs for levels beyond that count are never read.
				int _levels = s_Levels_data.cLevels.Length; 
				dialogs = new List<txt_Dialog>[_levels];

				
				for(int lvl = 0; lvl < _levels; lvl++){
					bool _load = false;
					// Numbering per level starts at 1 and must be consecutive. For example, with
					// dialog_2_1, dialog_2_2 and dialog_2_4 present, level index 1 gets two lines
					// and dialog_2_4 is never reached.
					int _d = 1;

					// Stops at the first missing number.
					while(!_load){
						XmlNode _dNode = _node.SelectSingleNode("dialog_" + (lvl + 1) + "_" + _d);

						if(_dNode != null){

							txt_Dialog _txtD = new txt_Dialog();
							Load(_dNode, ref _txtD);

							// The list is created lazily, so levels without a first dialog keep a
							// null entry.
							if(dialogs[lvl] == null)dialogs[lvl] = new List<txt_Dialog>();

							dialogs[lvl].Add(_txtD);
							_d ++;
						}
						else{
							_load = true;
						}
					}
				}


			
			}else
			
			//***Tutorial***
			if(_node.Name == "Tutorial"){
				
				// Every child of Tutorial is taken as one page, in document order, whatever its
				// name; page index in the list equals child position.
				int count = _node.ChildNodes.Count;
				tutorials = new List<List<txt_Tutorial>>();
				
				for(int page = 0; page < count; page ++){
					XmlNode _pageNodes = _node.ChildNodes[page];

					if(_pageNodes!= null){
				
						List<txt_Tutorial>_list = new List<txt_Tutorial>();

						// Every child of a page becomes one tutorial element, again regardless of
						// its name.
						for(int i = 0, pcount = _pageNodes.ChildNodes.Count; i < pcount; i ++){
							
							txt_Tutorial _tut = new txt_Tutorial();
							Load(_pageNodes.ChildNodes[i], ref _tut);
							_list.Add(_tut);
						}

						tutorials.Add(_list);

					}
					
				}
			
			}else
			
			//***Credits***
			if(_node.Name == "Credits"){
				
				Load(_node.SelectSingleNode("credits_title"), ref credits_title);
				
				credits = new List<txt_Credit>();
				
				// The name filter skips credits_title and any other non-credit children.
				for(int i = 0, count = _node.ChildNodes.Count; i < count; i ++){

					if(_node.ChildNodes[i].Name == "credit"){
						txt_Credit _tmp = new txt_Credit();
						Load(_node.ChildNodes[i], ref _tmp);

						credits.Add(_tmp);
					}
				}
			}else
			
			//***Videos***
			if(_node.Name == "Video"){
				
			Load(_node.SelectSingleNode("video_skip"), ref video_skip);
			}

		}

		// Reached only when every section has loaded without throwing.
		textWereLoaded = true;
	}

	//***Load Texts***
	private static void Load(XmlNode iNode, ref txt_Text iVar){

		// The second argument of each parse call below matches the field initializers of txt_Text,
		// for example fontSize 6 and alignment 1/1.
		iVar.text = F.TryParseString(iNode.Attributes["text"], string.Empty);

		// Lower-case "parameters" here and in the message and button overloads. The dialog and
		// tutorial overloads look for "Parameters", and XML names are case-sensitive.
		XmlNode _node = iNode.SelectSingleNode("parameters");
		
		iVar.fontSize = F.TryParseFloat(_node.Attributes["fontSize"], 6);
		iVar.spacing = F.TryParseFloat(_node.Attributes["spacing"], 0);
		iVar.leading = F.TryParseFloat(_node.Attributes["leading"], 0);
		iVar.alignmentX = F.TryParseInt(_node.Attributes["alignmentX"], 1);
		iVar.alignmentY = F.TryParseInt(_node.Attributes["alignmentY"], 1);
		iVar.wordWrap = F.TryParseBool(_node.Attributes["wordWrap"], true);
		
		// The offset is read from a child element of parameters named "OffSet", not from an
		// attribute.
		iVar.offSet = F.TryParseVector2(_node.SelectSingleNode("OffSet"), new Vector2(0,0));
	}

	/// <summary>
	/// This is the same as the text overload, plus the template number from the capitalised
	/// "Template" attribute and a "Scale" element.
	/// </summary>
	private static void Load(XmlNode iNode, ref txt_Message iVar){
		
		iVar.text = F.TryParseString(iNode.Attributes["text"], string.Empty);
	
		XmlNode _node = iNode.SelectSingleNode("parameters");
		
		iVar.template = F.TryParseInt(_node.Attributes["Template"], 3);
		iVar.fontSize = F.TryParseFloat(_node.Attributes["fontSize"], 6);
		iVar.spacing = F.TryParseFloat(_node.Attributes["spacing"], 0);
		iVar.leading = F.TryParseFloat(_node.Attributes["leading"], 0);
		iVar.alignmentX = F.TryParseInt(_node.Attributes["alignmentX"], 1);
		iVar.alignmentY = F.TryParseInt(_node.Attributes["alignmentY"], 1);
		iVar.wordWrap = F.TryParseBool(_node.Attributes["wordWrap"], true);
		
		// (2,2) is passed here, although a fresh txt_Message starts with a (0,0) scale.
		iVar.scale = F.TryParseVector2(_node.SelectSingleNode("Scale"), new Vector2(2,2));
		iVar.offSet = F.TryParseVector2(_node.SelectSingleNode("OffSet"), new Vector2(0,0));
	}

	/// <summary>
	/// This is the message layout plus a separate "textScale" element.
	/// </summary>
	private static void Load(XmlNode iNode, ref txt_Button iVar){
		
		iVar.text = F.TryParseString(iNode.Attributes["text"], string.Empty);

		XmlNode _node = iNode.SelectSingleNode("parameters");
		
		iVar.template = F.TryParseInt(_node.Attributes["Template"], 3);
		iVar.fontSize = F.TryParseFloat(_node.Attributes["fontSize"], 6);
		iVar.spacing = F.TryParseFloat(_node.Attributes["spacing"], 0);
		iVar.leading = F.TryParseFloat(_node.Attributes["leading"], 0);
		iVar.alignmentX = F.TryParseInt(_node.Attributes["alignmentX"], 1);
		iVar.alignmentY = F.TryParseInt(_node.Attributes["alignmentY"], 1);
		iVar.wordWrap = F.TryParseBool(_node.Attributes["wordWrap"], true);
		
		iVar.scale = F.TryParseVector2(_node.SelectSingleNode("Scale"), new Vector2(2,2));
		// The element name is lower-case "textScale", while the sibling elements are "Scale" and
		// "OffSet".
		iVar.textScale = F.TryParseVector2(_node.SelectSingleNode("textScale"), new Vector2(0.5f,0.5f));
		iVar.offSet = F.TryParseVector2(_node.SelectSingleNode("OffSet"), new Vector2(0,0));
	}

	/// <summary>
	/// Dialog lines add character, voice, facing direction and speaking speed to the usual text
	/// layout.
	/// </summary>
	private static void Load(XmlNode iNode, ref txt_Dialog iVar){
		
		iVar.text = F.TryParseString(iNode.Attributes["text"], string.Empty);
		
		// The capitalised "Parameters" differs from the text, message and button overloads.
		XmlNode _node = iNode.SelectSingleNode("Parameters");
		
		iVar.Character = F.TryParseInt(_node.Attributes["Character"], 1);
		iVar.Voice = F.TryParseInt(_node.Attributes["Voice"], 1);
		iVar.Direction = F.TryParseInt(_node.Attributes["Direction"], 0);
		iVar.SpeakSpeed = F.TryParseFloat(_node.Attributes["SpeakSpeed"], 1);
		iVar.fontSize = F.TryParseFloat(_node.Attributes["fontSize"], 6);
		iVar.spacing = F.TryParseFloat(_node.Attributes["spacing"], 0);
		iVar.leading = F.TryParseFloat(_node.Attributes["leading"], 0);
		iVar.alignmentX = F.TryParseInt(_node.Attributes["alignmentX"], 1);
		iVar.alignmentY = F.TryParseInt(_node.Attributes["alignmentY"], 1);
		iVar.wordWrap = F.TryParseBool(_node.Attributes["wordWrap"], true);
		
		iVar.scale = F.TryParseVector2(_node.SelectSingleNode("Scale"), new Vector2(2,2));
		iVar.offSet = F.TryParseVector2(_node.SelectSingleNode("OffSet"), new Vector2(0,0));
    
    }

	/// <summary>
	/// Replaces the names list with a new one, so loading into an existing record drops any earlier
	/// names.
	/// </summary>
	private static void Load(XmlNode iNode, ref txt_Credit iVar){
		
		iVar.title = F.TryParseString(iNode.Attributes["title"], string.Empty);

		int count = iNode.ChildNodes.Count;

		iVar.names = new List<string>();

		for(int i = 0; i < count; i++){
			
			// Every child of a credit must carry a "string" attribute; it is read through .Value
			// directly without a default.
			iVar.names.Add(iNode.ChildNodes[i].Attributes["string"].Value);
		}
		
	}
	
	/// <summary>
	/// Tutorial elements also read "Parameters" with a capital P, plus a z value and a "Pos"
	/// element for placement.
	/// </summary>
	private static void Load(XmlNode iNode, ref txt_Tutorial iVar){
		
		iVar.text = F.TryParseString(iNode.Attributes["text"], string.Empty);
		
		XmlNode _node = iNode.SelectSingleNode("Parameters");
		
		iVar.template = F.TryParseInt(_node.Attributes["Template"], 3);
		iVar.fontSize = F.TryParseFloat(_node.Attributes["fontSize"], 6);
		iVar.spacing = F.TryParseFloat(_node.Attributes["spacing"], 0);
		iVar.leading = F.TryParseFloat(_node.Attributes["leading"], 0);
		
		iVar.alignmentX = F.TryParseInt(_node.Attributes["alignmentX"], 1);
		iVar.alignmentY = F.TryParseInt(_node.Attributes["alignmentY"], 1);
		iVar.wordWrap = F.TryParseBool(_node.Attributes["wordWrap"], true);
		iVar.z = F.TryParseInt(_node.Attributes["z"], 0);
		// (2,2) is passed as the default argument for position as well as for scale.
		iVar.pos = F.TryParseVector2(_node.SelectSingleNode("Pos"), new Vector2(2,2));
		iVar.scale = F.TryParseVector2(_node.SelectSingleNode("Scale"), new Vector2(2,2));
		iVar.offSet = F.TryParseVector2(_node.SelectSingleNode("OffSet"), new Vector2(0,0));
	}

	/// <summary>
	/// Builds the first task line from the Popap_SaveNestlings_1 template, with {0} as the nestling
	/// count and {1} as the matching word form.
	/// </summary>
	public static txt_Text GetTask1Text(){
		
		txt_Text _txtT = new txt_Text();
		// Works on a copy so that the static template keeps its placeholders for later calls.
		AssignText(ref _txtT, Popap_SaveNestlings_1);

		// Only a count of exactly 1 takes the singular form; for example 1 selects
		// Nestling_1_Variation_1, while 0 or 3 select Nestling_1_Variation_max.
		if(s_Player.nestlings_max == 1){
			//*$int[s_Player.nestlings_max] Nestling*
			_txtT.text = string.Format(_txtT.text, s_Player.nestlings_max, Nestling_1_Variation_1);				
		}
		else{
			//*$int[s_Player.nestlings_max] Nestlings*
			_txtT.text = string.Format(_txtT.text, s_Player.nestlings_max, Nestling_1_Variation_max);
		}
		return _txtT;
	}

    /// <summary>
    /// Builds the task line for the current level. It requires a scene object named "Game" with an
    /// s_Game component, otherwise Find or GetComponent yields null and the call throws.
    /// </summary>
    public static txt_Text GetTask2Text()
    {
         s_Level level = GameObject.Find("Game").GetComponent<s_Game>().sLevel;

        //For1 uses another var for some task, so i can modify it for players finish screen
        txt_Text _txtT = new txt_Text();
        // Only the layout of the popup template is kept; the text is replaced by
        // result_tasks[taskIndex − 1], so a task whose enum value is 1 reads result_task_1.
        AssignText(ref _txtT, Popap_SaveNestlings_1);

        //I use same string
        _txtT.text = result_tasks[((int)level.taskIndex) - 1].text;
        //TaskParams - "Сберечь {0} малышей" or "Набрать {0} очков"
        if(level.taskIndex == TTask.Moves || level.taskIndex == TTask.Cats || level.taskIndex == TTask.Score || level.taskIndex == TTask.ClearField)
            _txtT.text = string.Format(_txtT.text, level.taskValue);
        //TaskParams - {0} {1} птиц {>Task 11 color<}  task_6, task_7, task_8
        else if(level.taskIndex == TTask.MatchBirds)
            _txtT.text = string.Format(_txtT.text, level.taskValue, result_task_colors[level.taskAdditionalValue - 1]);
        //TaskParams -{0} комбо с {>Task 11 color<}
        else if (level.taskIndex == TTask.Combo)
            _txtT.text = string.Format(_txtT.text, level.taskValue, result_task11_colors[level.taskAdditionalValue - 1]);
        else if (level.taskIndex == TTask.Time)
            _txtT.text = string.Format(_txtT.text, "00:00");
        

        // Task kinds not matched above return the task text with its placeholders left
        // unformatted.
        return _txtT;
    }

	#endregion


	#region Automatic Load / Import Data

	/// <summary>
	/// Unity calls this once as the game starts, so the static fields are filled before scene
	/// scripts normally read them.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void OnRuntimeMethodLoad(){

		LoadTexts();
	}

	#endregion

}
