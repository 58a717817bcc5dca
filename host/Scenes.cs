// The scenes the scripts name, built as the editor's scene files would hold them: objects, names, wiring, colliders, tags.
using System;
using UnityEngine;
using TMPro;
using static B;

/// <summary>
/// Builds each scene from code: Register ties names to builder methods. Location assembles the
/// prefabs, the level, the interface, the result message and the map, and wires their fields
/// together.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The grid includes a border cell on each side, so 18 by 10 leaves the 16 by 8 inner cells
	/// that the board listing prints.
	/// </summary>
	public const int Width = 18, Height = 10, SlotSize = 4;

	public static void Register()
	{
		Engine.RegisterScene("Mainmenu", Mainmenu);
		// The standalone loading scene holds only the basics and an s_LoadingScreen object.
		Engine.RegisterScene("LoadingScreen", () => { Basics(); Obj("LoadingScreen", null, typeof(s_LoadingScreen)); });
		Engine.RegisterScene("Intro", () => Video(typeof(s_Intro)));
		Engine.RegisterScene("Outro", () => Video(typeof(s_Outro)));
		Engine.RegisterScene("Map", () => { Basics(); Map(null, null); });
		for (int n = 1; n <= 12; n++)
		{
			// A for-loop variable is shared by all iterations. The copy gives each lambda its own
			// number, where otherwise all would see 13.
			int loc = n;
			Engine.RegisterScene("Location_" + n, () => Location(loc));
		}
	}

	// location of level (1-based), from its file path "location_K/..."
	public static int LocationOf(int level)
	{
		string p = s_Levels_data.cLevels[level - 1];
		// The path starts with "location_" (9 characters), so the number runs from index 9 to the
		// first '/'. For example, "location_12/..." gives 12.
		return int.Parse(p.Substring(9, p.IndexOf('/') - 9));
	}

	// camera, Common and the sound object: in every scene
	static void Basics()
	{
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(s_Camera));
		cam.tag = "MainCamera";
		// The camera sits 10 units in front of the z = 0 plane that all objects use.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.Get<Camera>().orthographicSize = 5.4f;
		s_Common c = Obj("Common", null, typeof(s_Common)).Get<s_Common>();
		// Common gets the three shared UI prefabs in every scene.
		c.pTutorial = UiPrefabs.Tutorial;
		c.pNewAward = UiPrefabs.NewAward;
		c.pMessage = UiPrefabs.Message;
		HostAudio.Build();
	}

	static void Mainmenu()
	{
		Basics();
		Obj("Main", null, typeof(s_Main));
		GameObject day = Sprite("day", null);
		GameObject night = Sprite("night", null, 0, 0);
		// The night animation's HideDay and ShowDay events act on the day sprite set here.
		night.AddComponent<s_Night_anim>().day = day;
		// the night: day hidden at once, back shortly before the music's night part ends (33 s)
		Anim(night, A("night", 17f, "HideDay@0.5", "ShowDay@16.5"));
		// The night starts hidden. HostAudio.Describe reports "night" only while it is active.
		night.SetActive(false);
		GameObject mm = Obj("MM_Music", null, typeof(AudioSource), typeof(s_MM_Music));
		s_MM_Music m = mm.Get<s_MM_Music>();
		m.night = night;
		// The menu track plays on the MM_Music object's own AudioSource.
		m.mus = mm.Get<AudioSource>();
		// the menu track plays on awake and loops; the script reads its time for the night part
		m.mus.clip = Sound("music_mainmenu", 40f);
		m.mus.loop = true;
		m.mus.Play();
		// The day and rain ambiences are separate sources on child objects.
		m.amb_day = Obj("amb_day", mm, typeof(AudioSource)).Get<AudioSource>();
		m.amb_rain = Obj("amb_rain", mm, typeof(AudioSource)).Get<AudioSource>();
		// These three buttons have no owner and act through their kind alone.
		Btn("Start", null, 0, -0.5f, TButtonKind.Start);
		Btn("Buy", null, -3.5f, -3.8f, TButtonKind.Buy);
		Btn("MoreGames", null, 3.5f, -3.8f, TButtonKind.MoreGames);
	}

	static void Video(Type story)
	{
		Basics();
		// The object's name follows the story script: "Intro" for s_Intro, "Outro" otherwise.
		GameObject v = Obj(story == typeof(s_Intro) ? "Intro" : "Outro", null, typeof(HostVideo), story);
		GameObject skip = Txt("skip", v, 8.3f, -4.8f);
		// The text has no collider of its own. This box lets HostVideo's raycast hit it and lets
		// Buttons list it under its text.
		skip.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.8f);
		v.Get<HostVideo>().skip = skip;
	}

	static Vector3 NestPos(int i)
	{
		// Rows of eight snake: even rows run left to right and odd rows right to left. For
		// example, i = 9 gives row 1, column 6, at (3.75, 2.9), and i = 8 sits directly below i =
		// 7.
		int row = i / 8, col = row % 2 == 0 ? i % 8 : 7 - i % 8;
		return new Vector3(-5.25f + col * 1.5f, 4.2f - row * 1.3f, 0);
	}

	// the map: one nest a level, the path, the left panel, the level panel with Play, the loading overlay, the awards
	static GameObject Map(GameObject game, GameObject level)
	{
		GameObject map = Obj("Map", null, typeof(s_Map));
		s_Map m = map.Get<s_Map>();
		// Three nest sprites. The listing prints each nest's index in this array.
		m.pNests = Sprites("nest", 3);
		m.clickRange = 0.4f;
		m.nestsObj = Obj("nests", map);
		m.way = Obj("way", map);
		GameObject overlay = Obj("loadingscreen", map, typeof(s_LoadingScreen));
		Anim(overlay, A("loadingscreen_show", 1f)).enabled = false;
		// The overlay stays inactive, with its animator off, until a nest needs it.
		overlay.SetActive(false);
		int count = s_Levels_data.cLevels.Length;
		for (int i = 0; i < count; i++)
		{
			GameObject g = Sprite("nest_" + (i + 1), m.nestsObj);
			g.transform.localPosition = NestPos(i);
			Anim(g, A("map_path_nest_0", 0), A("map_path_nest_1", 0), A("map_path_nest_2", 0));
			s_Map_Nest n = g.AddComponent<s_Map_Nest>();
			n.level = i + 1;
			n.location = LocationOf(i + 1);
			// pathMax is the nest's 0-based index, so nest 1 has 0 and nest 5 has 4.
			n.pathMax = i;
			n.loadingscreen = overlay;
			// In the standalone Map scene, level and game are null; Location passes its own
			// objects.
			n.levelObj = level;
			n.gameObj = game;
			// One path piece sits halfway between each nest and the one before it, so there are
			// count - 1 pieces.
			if (i > 0) Sprite("path_" + i, m.way).transform.localPosition = Vector3.Lerp(NestPos(i), NestPos(i - 1), 0.5f);
		}
		m.panel = Obj("panel", map);
		m.scoreValue = Txt("score", m.panel, 0, 4.2f);
		m.buttonMoreGames = Btn("MoreGames", m.panel, 0, -4.4f);
		// the awards screen's opener: an icon, no label
		Btn("awards", m.panel, 0, -3.5f, TButtonKind.Awards, map);
		m.player = Sprite("player", map);
		GameObject lp = Obj("LevelPanel", map, typeof(s_Map_LevelPanel));
		// The level panel takes taps only while s_Common.isLevelPanelNow is not 0.
		lp.AddComponent<HostPanel>().state = "isLevelPanelNow";
		s_Map_LevelPanel p = lp.Get<s_Map_LevelPanel>();
		p.anim = Legacy(lp, A("map_level_panel_open", 0.3f, "OpenEvent"), A("map_level_panel_hide", 0.3f, "HideEvent"));
		// The panel's text object and the map's level title are the same object.
		p.textObj = m.levelTitle = Txt("title", lp, 0, 0.35f);
		m.levelPanel = lp;
		m.buttonPlay = Btn("Play", lp, 0, -0.45f, TButtonKind.Play, map);
		Awards(map);
		return map;
	}

	// the awards screen: 4 pages of award slots (awards 1..10)
	static void Awards(GameObject map)
	{
		GameObject g = Obj("Awards", map, typeof(s_Awards));
		// The awards screen's colliders follow s_Common.isAwardsNow.
		g.AddComponent<HostPanel>().state = "isAwardsNow";
		s_Awards a = g.Get<s_Awards>();
		a.anim = Legacy(g, A("awards_open", 0.3f, "OpenEvent"), A("awards_hide", 0.3f, "HideEvent"),
			A("awards_right", 0.3f, "RightPageEvent@0.15", "FinishPageEvent"), A("awards_left", 0.3f, "LeftPageEvent@0.15", "FinishPageEvent"));
		a.titleObj = Txt("title", g, 0, 4f);
		a.pageText = Txt("page", g, 0, -3.8f).Get<TextMeshPro>();
		a.slots = new GameObject[4];
		for (int p = 0; p < 4; p++)
		{
			a.slots[p] = Obj("page_" + (p + 1), g);
			// Three slots per page while the award number stays at or below 10. Pages 1 to 3 are
			// full, and page 4 holds award 10 alone.
			for (int k = 1; k <= 3 && p * 3 + k <= 10; k++)
			{
				// Slot k sits at y = 3.2 - 1.8k, which gives 1.4, -0.4 and -2.2.
				GameObject sg = Obj("slot_" + k, a.slots[p], 0, 3.2f - k * 1.8f, typeof(s_AwardSlot));
				s_AwardSlot s = sg.Get<s_AwardSlot>();
				s.awardIndex = p * 3 + k;
				s.filledTr = Sprite("filled", sg).transform;
				s.filledMat = new Material();
				s.awardsTr = new Transform[3];
				// Three medal marks per slot. Each slot also gets four medal sprites below.
				for (int i = 0; i < 3; i++) s.awardsTr[i] = Sprite("medal_mark_" + (i + 1), sg).transform;
				s.valueText = Txt("value", sg, 2.5f, 0).Get<TextMeshPro>();
				s.descriptionObj = Txt("description", sg, 0, 0.5f);
				s.medalSprite = Sprite("medal", sg, -3, 0).Get<SpriteRenderer>();
				s.pMedalSprites = Sprites("medal", 4);
			}
		}
		// The page buttons carry the awards object as owner.
		a.rightButton = Btn("right", g, 3.5f, -3.8f, owner: g).Get<s_Button>();
		a.leftButton = Btn("left", g, -3.5f, -3.8f, owner: g).Get<s_Button>();
		Btn("close", g, 6f, 4f, owner: g);
	}

	// a location: the game (level and interface) shown at start, its map hidden until the result's Continue
	static void Location(int n)
	{
		Basics();
		GameObject main = Obj("MainObject", null, typeof(s_Prefabs), typeof(s_Algorithms));
		s_Prefabs pre = main.Get<s_Prefabs>();
		// The prefabs are filled before the level is wired, since the level and map structure read
		// them from s_Prefabs.
		GamePrefabs.Fill(pre);
		GameObject game = Obj("Game", null, typeof(s_Game));
		// The Location object's animator gets the idle and shake states.
		GameObject location = Obj("Location", game, typeof(Animator));
		location.Get<Animator>().runtimeAnimatorController = GamePrefabs.LocationController();
		GameObject lev = Obj("Level", location, typeof(s_Level), typeof(s_LoadLevel), typeof(s_GenerateMapStructure));
		GameObject container = Obj("LevelContainer", lev);
		s_Level l = lev.Get<s_Level>();
		s_LoadLevel ll = lev.Get<s_LoadLevel>();
		s_GenerateMapStructure g = lev.Get<s_GenerateMapStructure>();
		s_Algorithms alg = main.Get<s_Algorithms>();
		alg.sLevel = l;
		// The level, loader, map structure, prefabs and algorithms all share one LevelContainer as
		// the parent of built cells.
		l.sLoadLevel = ll; l.gMapStruct = g; l.sPrefabs = pre; l.sAlg = alg; l.levContainer = container;
		l.levelwidth = Width; l.levelheight = Height; l.MovedObjectsSlotSize = SlotSize;
		l.location = n;
		// The level is the first entry whose path starts with "location_n/", made 1-based. With no
		// match, FindIndex's -1 gives 0.
		l.level = Array.FindIndex(s_Levels_data.cLevels, p => p.StartsWith("location_" + n + "/")) + 1;
		// One entry per bird colour, each set to 1.
		l.birdsGenerationColor = new int[] { 1, 1, 1, 1, 1, 1 };
		ll.slevel = l; ll.sGMS = g; ll.sPrefabs = pre; ll.levContainer = container;
		g.slevel = l; g.sPrefabs = pre; g.levContainer = container;
		GamePrefabs.FillMapStructure(g);
		s_Game sg = game.Get<s_Game>();
		sg.sPrefabs = pre;
		sg.sLevel = l;
		Interface(game);
		GameObject rc = Obj("ResultMessageContainer", null);
		// The map gets the game and level objects so its nests can hand back to them.
		GameObject map = Map(game, lev);
		sg.resultMessage = Result(rc, game, map);
		// The map is built active and hidden only after the result message has its reference.
		map.SetActive(false);
	}

	static GameObject Result(GameObject container, GameObject game, GameObject map)
	{
		GameObject r = Obj("Result_Message", container, typeof(s_ResultMessage));
		// The show clip fires three sound events at 0.1, 0.25 and 0.4 s, then OpenEvent at its end
		// (0.5 s).
		Anim(r, A("Stoped", 0), A("Result_message_show_1", 0.5f, "PlayStringSound@0.1", "PlayTaskSound@0.25", "PlayFinishSound@0.4", "OpenEvent"));
		s_ResultMessage s = r.Get<s_ResultMessage>();
		s.gameObj = game;
		s.mapObj = map;
		s.Container = container;
		s.title = Txt("title", r, 0, 4.1f);
		s.scoreTitle = Txt("scoreTitle", r, 0, 2.5f);
		// Each value text is a child of its title, 0.5 below it.
		s.scoreValue = Txt("scoreValue", s.scoreTitle, 0, -0.5f);
		s.task1Title = Txt("task1Title", r, 0, 1f);
		s.task1Value = Txt("task1Value", s.task1Title, 0, -0.5f);
		s.task2Title = Txt("task2Title", r, 0, -0.5f);
		s.task2Value = Txt("task2Value", s.task2Title, 0, -0.5f);
		s.awardTitle = Txt("awardTitle", r, 0, -2f);
		s.awardValueEgg = Sprite("egg", s.awardTitle, 0, -0.6f);
		s.pEggs = Sprites("egg", 2);
		s.button_1 = Btn("continue", r, -2.2f, -4.3f);
		s.button_2 = Btn("replay", r, 2.2f, -4.3f);
		// The result message stays hidden until s_Game shows it.
		r.SetActive(false);
		return r;
	}

	// the level's interface: HUD, task popup, dialog, in-game menu with options, help and credits
	static void Interface(GameObject game)
	{
		GameObject gi = Obj("GameInterface", game, typeof(s_GameInterface));
		s_GameInterface s = gi.Get<s_GameInterface>();
		s.levelValue = Txt("level", gi, -8.6f, 4.9f);
		s.scoreValue = Txt("score", gi, -6.5f, 4.9f).Get<TextMeshPro>();
		s.taskPanel = Obj("TaskPanel", gi, 4.5f, 4.9f);
		Anim(s.taskPanel, A("panel_task_stop", 0), A("panel_task_completed", 0.3f), A("panel_task_uncompleted", 0.3f));
		s.task1icon = Sprite("task1icon", s.taskPanel, -2.5f, 0);
		s.task1value = Txt("task1value", s.taskPanel, -1.5f, 0);
		s.task2icon = Sprite("task2icon", s.taskPanel, 0.5f, 0);
		s.task2value = Txt("task2value", s.taskPanel, 1.5f, 0);
		// 22 task icons, one per second-task kind.
		s.pTask2icons = Sprites("task2", 22);
		s.pTask1nestling = new Sprite("task1_nestling");
		s.pTask1humburger = new Sprite("task1_hamburger");
		s.buttonMenu = Btn("Menu", gi, -8.2f, -4.8f);
		s.buttonTask = Btn("Task", gi, 8.2f, -4.8f);

		s.popup = Obj("Popup", gi, typeof(s_Popup));
		// The popup's colliders follow s_Common.isPopupNow.
		Panel(s.popup, "isPopupNow", "Popup_show", "OpenEvent", "Popup_hide", "HideEvent");
		s.popupTask1text = Txt("task1", s.popup, 0, 0.8f);
		s.popupTask2text = Txt("task2", s.popup, 0, -0.8f);

		s.dialog = Obj("dialog", gi, 0, -3.2f, typeof(s_Dialog), typeof(AudioSource));
		// The dialog gets no HostPanel because its state is null. It is hidden by SetActive(false)
		// instead.
		Panel(s.dialog, null, "dialog_open_left", "OpenEvent", "dialog_open_right", "OpenEvent", "dialog_hide_left", "HideEvent", "dialog_hide_right", "HideEvent");
		s_Dialog d = s.dialog.Get<s_Dialog>();
		d.textObject = Txt("Text", s.dialog, 0.75f, 0).Get<TextMeshPro>();
		d.avatar = Sprite("Avatar", s.dialog, -5f, 0);
		d.sAvatar = d.avatar.AddComponent<s_DialogAvatar>();
		// The speaking avatar has a single idle clip of length 0.
		d.sAvatar.speakAnim = Anim(d.avatar, A("Idle", 0));
		d.voice = s.dialog.Get<AudioSource>();
		d.pAvatars = UiPrefabs.Avatars;
		d.pVoices = new[] { Sound("voice_1", 1.5f), Sound("voice_2", 1.5f) };
		s.dialog.SetActive(false);

		// The IGM's state "isIgmNow-isOptionsNow-isHelpNow" counts it on screen only while
		// isIgmNow is not 0 and both isOptionsNow and isHelpNow are 0.
		s.igm = Obj("IGM", gi, typeof(s_IGM));
		// it opens while the game is paused
		Panel(s.igm, "isIgmNow-isOptionsNow-isHelpNow", "IGM_show", "OpenEvent", "IGM_hide", "HideEvent").updateMode = AnimatorUpdateMode.UnscaledTime;
		s_IGM m = s.igm.Get<s_IGM>();
		m.black_rect = Sprite("black_rect", s.igm);
		m.panel = Sprite("panel", s.igm);
		m.title = Txt("title", m.panel, 0, 3.3f);
		m.buttonContinue = Btn("continue", m.panel, 0, 2.1f);
		m.buttonReplay = Btn("restart", m.panel, 0, 1f);
		m.buttonOptions = Btn("options", m.panel, 0, -0.1f);
		m.buttonHelp = Btn("help", m.panel, 0, -1.2f);
		m.buttonExit = Btn("exit", m.panel, 0, -2.3f);
		// Options, help and credits hang from the interface, not from the IGM, so the IGM going
		// off screen does not hide them.
		m.options = Options(gi);
		m.help = Help(gi);
		Credits(gi);
	}

	static GameObject Options(GameObject gi)
	{
		GameObject o = Obj("Options", gi, typeof(s_Options));
		Panel(o, "isOptionsNow", "options_open", "OpenEvent", "options_hide", "HideEvent");
		s_Options s = o.Get<s_Options>();
		s.panel = Sprite("panel", o);
		s.titleCaption = Txt("title", o, 0, 3.6f);
		s.musicCaption = Txt("music", o, -4f, 2.2f);
		s.sfxCaption = Txt("sfx", o, -4f, 0.9f);
		s.tutorialCaption = Txt("tutorial", o, -4f, -0.4f);
		// TrackBar returns the bar's particle system. Index 1 is the music bar and index 2 the
		// sound-effects bar.
		s.musicFx = TrackBar(o, s, 1, 2.2f);
		s.sfxFx = TrackBar(o, s, 2, 0.9f);
		GameObject cb = Sprite("checkbox", o, 0.5f, -0.4f);
		// The tag is what lists the check box among the buttons.
		cb.tag = "CheckBox";
		cb.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.7f);
		Anim(cb, A("checkbox_idle", 0), A("checkbox_click", 0.3f));
		s_CheckBox c = cb.AddComponent<s_CheckBox>();
		c.checkedSprite = new Sprite("checkbox_on");
		c.unCheckedSprite = new Sprite("checkbox_off");
		s.tutorialCheckbox = cb;
		s.buttonCredits = Btn("credits", o, -3.5f, -3.4f);
		s.buttonReset = Btn("reset", o, 0, -3.4f);
		s.buttonBack = Btn("back", o, 3.5f, -3.4f);
		return o;
	}

	// a volume bar: handle local x -1.22..1.26 is the volume 0..1
	static ParticleSystem TrackBar(GameObject o, s_Options so, int index, float y)
	{
		GameObject t = Obj("trackbar_" + index, o, 0.5f, y, typeof(BoxCollider2D), typeof(s_TrackBar));
		t.tag = "Trackbar";
		// A box 2.8 wide covers the handle's whole travel.
		t.Get<BoxCollider2D>().size = new Vector2(2.8f, 0.6f);
		s_TrackBar s = t.Get<s_TrackBar>();
		s.dragIndex = index;
		s.drag = Sprite("drag", t);
		s.fx = Obj("fx", t, typeof(ParticleSystem)).Get<ParticleSystem>();
		s.sOptions = so;
		return s.fx;
	}

	static GameObject Help(GameObject gi)
	{
		GameObject h = Obj("Help", gi, typeof(s_Help));
		s_Help s = h.Get<s_Help>();
		// Panel splits each event string on spaces. Each page clip therefore fires its page event
		// at 0.15 s and FinishPageEvent at its end.
		s.anim = Panel(h, "isHelpNow", "help_open", "OpenEvent", "help_hide", "HideEvent",
			"help_right", "RightPageEvent@0.15 FinishPageEvent", "help_left", "LeftPageEvent@0.15 FinishPageEvent");
		// Unscaled time lets help animate while the game is paused.
		s.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		s.titleObj = Txt("title", h, 0, 4f);
		s.pageText = Txt("page", h, 0, -3.8f).Get<TextMeshPro>();
		s.slots = new GameObject[7];
		for (int p = 0; p < 7; p++)
		{
			s.slots[p] = Obj("page_" + (p + 1), h);
			// Three slots per page at y = 4 - 1.9k (2.1, 0.2, -1.7), each with a "Text" label 1
			// unit to the right.
			for (int k = 1; k <= 3; k++) Txt("Text", Sprite("slot_" + k, s.slots[p], 0, 4f - k * 1.9f), 1f, 0);
		}
		s.rightButton = Btn("right", h, 3.5f, -3.8f, owner: h).Get<s_Button>();
		s.leftButton = Btn("left", h, -3.5f, -3.8f, owner: h).Get<s_Button>();
		Btn("close", h, 6f, 4f, owner: h);
		return h;
	}

	static void Credits(GameObject gi)
	{
		GameObject c = Obj("Credits", gi, typeof(s_Credits));
		s_Credits s = c.Get<s_Credits>();
		// The credits' colliders follow s_Common.isCreditsNow, and they too animate in unscaled
		// time.
		s.anim = Panel(c, "isCreditsNow", "credits_open", "OpenEvent", "credits_hide", "HideEvent");
		s.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		s.speed = 0.8f;
		s.leadingName = 0.45f; s.leadingTitle = 0.3f; s.leadingBlock = 0.5f;
		// The scroll starts at y = -1.5 and moves between -3.5 and 3.5.
		s.startY = -1.5f; s.minY = -3.5f; s.maxY = 3.5f;
		s.titleCaption = Txt("title", c, 0, 4.3f);
		s.panel = Sprite("panel", c);
		s.scrollObject = Obj("scroll", c);
		s.scrollObjectTransform = s.scrollObject.transform;
		// Titles and names share one line prefab.
		s.pTitle = s.pName = UiPrefabs.Line;
	}
}
