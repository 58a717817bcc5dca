// The editor's UI prefab assets, built once: tutorial, award notice, message with its buttons, dialog avatars, credit lines.
using UnityEngine;
using TMPro;
using static B;

public static class UiPrefabs
{
	/// <summary>
	/// Each field stays null until its property is first read; the property then builds the object
	/// once and keeps it, so every later read returns that same instance.
	/// </summary>
	static GameObject tutorial, newAward, message, line;
	static GameObject[] avatars;

	public static GameObject Tutorial { get { return tutorial ?? (tutorial = MakeTutorial()); } }
	public static GameObject NewAward { get { return newAward ?? (newAward = MakeNewAward()); } }
	public static GameObject Message { get { return message ?? (message = MakeMessage()); } }
	public static GameObject Line { get { return line ?? (line = Prefab(Txt("line", null, 0, 0))); } }
	/// <summary>
	/// Index 0 holds avatar_1 and index 1 holds avatar_2.
	/// </summary>
	public static GameObject[] Avatars { get { return avatars ?? (avatars = new[] { MakeAvatar(1), MakeAvatar(2) }); } }

	static GameObject MakeTutorial()
	{
		GameObject t = Obj("Tutorial", null, typeof(s_Tutorial));
		Anim(t, A("tutorial_open", 0.3f, "OpenEvent"));
		s_Tutorial s = t.Get<s_Tutorial>();
		s.panel = Sprite("panel", t);
		s.textObj = Txt("text", s.panel, 0, 0);
		s.pPanels = Sprites("tutorial_panel", 3);
		// Four arrow templates, indexes 0 to 3. Each is built as its own parentless object around
		// an "Arrow" sprite.
		s.pArrows = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject a = Obj("tutorial_arrow_" + i, null);
			Sprite("Arrow", a);
			s.pArrows[i] = Prefab(a);
		}
		return Prefab(t);
	}

	static GameObject MakeNewAward()
	{
		GameObject g = Obj("NewAward", null, typeof(s_AwardNew));
		Anim(g, A("award_show", 2f, "FinishEvent"));
		s_AwardNew s = g.Get<s_AwardNew>();
		s.icon = Sprite("icon", g, -2, 0).Get<SpriteRenderer>();
		s.text = Txt("text", g, 1, 0).Get<TextMeshPro>();
		s.valueText = Txt("value", g, 1, -0.8f).Get<TextMeshPro>();
		s.pIcons = new TAwardIconSprite[10];
		// Award i+1 lands at index i, so pIcons[0] holds award_1 and pIcons[9] holds award_10.
		// Each one asks Sprites for 4 medal sprites.
		for (int i = 0; i < 10; i++) s.pIcons[i] = new TAwardIconSprite { medals = Sprites("award_" + (i + 1), 4) };
		return Prefab(g);
	}

	// the container; its first child holds s_Message (HideEvent destroys the parent)
	static GameObject MakeMessage()
	{
		GameObject c = Obj("MessageContainer", null);
		GameObject m = Obj("message", c, typeof(s_Message));
		// The open clip and the hide clip both go on the inner message object, not on the
		// container.
		Anim(m, A("message_show_1", 0.3f, "OpenEvent"), A("message_hide_1", 0.3f, "HideEvent"));
		s_Message s = m.Get<s_Message>();
		s.panel = Sprite("panel", m);
		s.textObject = Txt("text", m, 0, 0.4f).Get<TextMeshPro>();
		s.panelsTemplates = Sprites("message_panel", 3);
		s.buttonsTemplates = new GameObject[2];
		// Both button templates are built identically from "button".
		for (int i = 0; i < 2; i++) s.buttonsTemplates[i] = Prefab(Btn("button", null, 0, 0));
		return Prefab(c);
	}

	static GameObject MakeAvatar(int n)
	{
		GameObject g = Sprite("avatar_" + n, null);
		// Both clips are passed through Loop, so Idle (1 s) and Speak (0.5 s) repeat until
		// something else plays.
		g.AddComponent<s_DialogAvatar>().speakAnim = Anim(g, Loop(A("Idle", 1f)), Loop(A("Speak", 0.5f)));
		return Prefab(g);
	}

	/// <summary>
	/// Changes the clip it is given and returns that same clip, so it can wrap a clip inline.
	/// </summary>
	public static AnimationClip Loop(AnimationClip c) { c.loop = true; return c; }
}
