// The player's side of a run: frames of 1/30 s, taps turned into input, and the screen read back as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// Drives one run of the game: it builds the engine state, advances fixed frames, turns commands
/// into input and reports the screen as text.
/// </summary>
public class HostSession
{
	/// <summary>
	/// Each Engine.Step advances this much time. Run, Tap and Drag count their time in these
	/// frames.
	/// </summary>
	public const float Dt = 1f / 30f;
	/// <summary>
	/// Set by Command when it catches an exception. Later commands that succeed leave it unchanged.
	/// </summary>
	public Exception LastError;

	// registers the scenes and starts at the main menu (Engine.Reset first, so tests can start again)
	public HostSession(string firstScene = "Mainmenu")
	{
		Engine.Reset();
		// Static fields are reset before the scenes are registered and started, so the scripts of
		// a new session see their first values and not those of a previous session.
		ResetStatics();
		Scenes.Register();
		// The assembly of s_Player is passed so the engine finds the game's scripts there.
		Engine.Start(firstScene, typeof(s_Player).Assembly);
		// the first frame: the scripts' Start has run when the player first sees the scene
		Engine.Step(Dt);
	}

	// as a new process starts: the game's static fields back to their initial values (for tests that start again)
	static void ResetStatics()
	{
		// Walks every type in the game's assembly.
		foreach (Type t in typeof(s_Player).Assembly.GetTypes())
		{
			// Skips types with open generic parameters and types whose names begin with '<'.
			if (t.ContainsGenericParameters || t.Name.StartsWith("<")) continue;
			// Constants and readonly fields are left alone. Other statics get their type's default
			// (0, false, a zeroed struct) or null.
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// A type with no static initializer keeps the defaults just written.
			if (t.TypeInitializer == null) continue;
			// reflection will not run a type initializer twice; a call from IL does
			DynamicMethod d = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = d.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			d.Invoke(null, null);
		}
	}

	public string Scene { get { return Engine.SceneName; } }

	public s_Level Level
	{
		// Returns null when no object named "Game" is found. Otherwise it returns the level that
		// s_Game holds.
		get { GameObject g = GameObject.Find("Game"); return g == null ? null : g.GetComponent<s_Game>().sLevel; }
	}

	public s_Map Map
	{
		get { GameObject g = GameObject.Find("Map"); return g == null ? null : g.GetComponent<s_Map>(); }
	}

	public void Run(float seconds)
	{
		// The frame count is max(1, round(seconds / Dt)). For example, 0.5 s gives 15 frames,
		// while 0.01 s and any negative time give 1.
		for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Dt)); i < n; i++) Engine.Step(Dt);
	}

	// a press frame, a release frame, then half a second so the result shows
	public void Tap(Vector3 world)
	{
		// z is zeroed before projecting, so only the board plane position matters.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(world.x, world.y, 0));
		Input.SetMouse(p, true, false);
		Engine.Step(Dt);
		// The release uses the same screen point as the press. A tap therefore costs 2 frames plus
		// Run(0.5), 17 frames in all.
		Input.SetMouse(p, false, true);
		Engine.Step(Dt);
		Run(0.5f);
	}

	// press at a, move to b over a few frames, release there
	public void Drag(Vector3 a, Vector3 b)
	{
		Camera c = Camera.main;
		Input.SetMouse(c.WorldToScreenPoint(a), true, false);
		Engine.Step(Dt);
		// Five move frames at 1/5..5/5 of the way. The last one already sits at b before the
		// release frame.
		for (int i = 1; i <= 5; i++) { Input.SetMouse(c.WorldToScreenPoint(Vector3.Lerp(a, b, i / 5f)), false, false); Engine.Step(Dt); }
		Input.SetMouse(c.WorldToScreenPoint(b), false, true);
		Engine.Step(Dt);
		Run(0.5f);
	}

	public string Command(string line)
	{
		// A null separator splits on any white space, and empty pieces are dropped.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// A blank line returns "", which Program does not print.
		if (w.Length == 0) return "";
		try
		{
			// The command word matches in any case. A missing argument throws, and the catch below
			// reports it.
			switch (w[0].ToLowerInvariant())
			{
				case "show": return Show();
				case "wait": Run(F(w[1])); return "waited " + w[1] + " s";
				case "tap": Tap(new Vector3(F(w[1]), F(w[2]), 0)); return "tapped " + w[1] + "," + w[2];
				case "drag": Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0)); return "dragged";
				case "button":
					{
						// Everything after the six letters of "button" is the label, so labels
						// containing spaces work. For example, "button Play" gives "Play".
						string label = line.Trim().Substring(6).Trim();
						// by label, else by the object's name
						var b = Buttons().LastOrDefault(x => string.Equals(x.Item2, label, StringComparison.OrdinalIgnoreCase))
							?? Buttons().LastOrDefault(x => string.Equals(x.Item1.name, label, StringComparison.OrdinalIgnoreCase));
						// When nothing matches, the reply lists every visible label so the user
						// can pick one.
						if (b == null) return "no button \"" + label + "\"; buttons: " + string.Join(", ", Buttons().Select(x => x.Item2));
						Tap(Centre(b.Item1));
						return "tapped button " + b.Item2;
					}
				case "cell":
					{
						s_Level l = Level;
						if (l == null || l.Map == null) return "no level on screen";
						// Indexes the level's Map grid directly. A cell outside it throws and
						// comes back as an error line.
						Tap(l.Map[int.Parse(w[1]), int.Parse(w[2])].transform.position);
						return "tapped cell " + w[1] + "," + w[2];
					}
				case "nest":
					{
						s_Map m = Map;
						if (m == null) return "no map on screen";
						// The nest number is 1-based, so "nest 1" taps nests[0].
						Tap(m.nests[int.Parse(w[1]) - 1].transform.position);
						return "tapped nest " + w[1];
					}
				// Only replies here. Program ends the input loop itself when the line is "quit".
				case "quit": return "bye";
			}
			return "unknown command: " + w[0] + " (show, tap X Y, button LABEL, cell X Y, nest N, wait S, drag X1 Y1 X2 Y2, quit)";
		}
		catch (Exception e)
		{
			LastError = e;
			// The reply holds the exception type, its message and the first stack line. A null
			// stack trace becomes "".
			return "error: " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
		}
	}

	/// <summary>
	/// Invariant culture, so "1.5" parses the same in every locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	/// <summary>
	/// At most two decimals. For example, (1.5, -0.333) prints as "(1.5,-0.33)".
	/// </summary>
	static string P(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##})", v.x, v.y); }

	static Vector3 Centre(GameObject g)
	{
		BoxCollider2D c = g.GetComponent<BoxCollider2D>();
		// Adds the collider's offset so the tap lands on the box centre. Without a collider it
		// uses the transform position.
		return g.transform.position + (c == null ? new Vector3(0, 0, 0) : (Vector3)c.offset);
	}

	// every object on screen: active, and not under a panel that is off screen
	public static IEnumerable<GameObject> Visible()
	{
		List<Transform> all = new List<Transform>();
		// Walks depth-first from each active root, in Engine.Roots order. This order is the one
		// "button" searches with LastOrDefault.
		foreach (GameObject r in Engine.Roots) if (r.activeInHierarchy) HostPanel.Walk(r.transform, all);
		return all.Select(t => t.gameObject).Where(g => g.activeInHierarchy && HostPanel.Shown(g));
	}

	// tappable buttons with their labels (the label text, or the object's name when it has none)
	public static List<Tuple<GameObject, string>> Buttons()
	{
		List<Tuple<GameObject, string>> l = new List<Tuple<GameObject, string>>();
		foreach (GameObject g in Visible())
		{
			TextMeshPro t = null;
			// A button's label comes from its child named "Text". A missing child or a missing
			// TextMeshPro leaves t null.
			if (g.GetComponent<s_Button>() != null) { Transform x = g.transform.Find("Text"); t = x == null ? null : x.GetComponent<TextMeshPro>(); }
			else if (g.transform.parent != null && g.transform.parent.GetComponent<HostVideo>() != null) t = g.GetComponent<TextMeshPro>();
			else if (g.tag != "CheckBox" && g.tag != "Trackbar") continue;
			// Falls back to the object's name when there is no label text. Check boxes and track
			// bars always show their names.
			l.Add(Tuple.Create(g, t == null || string.IsNullOrEmpty(t.text) ? g.name : t.text));
		}
		return l;
	}

	static string One(string s) { return s.Replace("\r", "").Replace("\n", " / "); }

	public string Show()
	{
		StringBuilder o = new StringBuilder();
		o.AppendLine("scene: " + Scene + (Time.timeScale == 0 ? " (paused)" : ""));
		// Lists each public int field of s_Common whose name starts with "is" and whose value is
		// not 0, without "is" and "Now". For example, isIgmNow = 1 prints "Igm=1".
		List<string> panels = typeof(s_Common).GetFields().Where(f => f.FieldType == typeof(int) && f.Name.StartsWith("is") && (int)f.GetValue(null) != 0)
			.Select(f => f.Name.Substring(2).Replace("Now", "") + "=" + f.GetValue(null)).ToList();
		if (s_Tutorial.isTutorialNow != 0) panels.Add("Tutorial=" + s_Tutorial.isTutorialNow + " (" + s_Tutorial.index + " stage " + s_Tutorial.stage + ")");
		foreach (GameObject g in Visible())
		{
			s_Message m = g.GetComponent<s_Message>();
			if (m != null) panels.Add("message " + m.msgName);
			if (g.name == "NewAward" && g.transform.parent == null) panels.Add("new award");
			if (g.GetComponent<s_LoadingScreen>() != null && g.transform.parent != null) panels.Add("loading overlay");
			// The root "Map" or "Game" object is listed only while it is on screen.
			if (g.transform.parent == null && (g.name == "Map" || g.name == "Game")) panels.Add(g.name);
		}
		o.AppendLine("panels: " + (panels.Count == 0 ? "-" : string.Join(", ", panels)));
		// Gathers the buttons and their "Text" children so the texts section below does not repeat
		// them.
		HashSet<GameObject> labels = new HashSet<GameObject>();
		o.AppendLine("buttons:");
		foreach (var b in Buttons())
		{
			s_Button sb = b.Item1.GetComponent<s_Button>();
			s_CheckBox cb = b.Item1.GetComponent<s_CheckBox>();
			s_TrackBar tb = b.Item1.GetComponent<s_TrackBar>();
			// Each button line shows its label, its centre, and then a disabled mark, a check
			// state or the track bar handle position when they apply.
			o.AppendLine("  [" + One(b.Item2) + "] " + P(Centre(b.Item1)) + (sb != null && !sb.isEnabled ? " disabled" : "")
				+ (cb != null ? (cb.IsChecked ? " checked" : " unchecked") : "") + (tb != null ? " handle at " + P(tb.drag.transform.position) : ""));
			labels.Add(b.Item1);
			Transform t = b.Item1.transform.Find("Text");
			if (t != null) labels.Add(t.gameObject);
		}
		o.AppendLine("texts:");
		foreach (GameObject g in Visible())
		{
			TextMeshPro t = g.GetComponent<TextMeshPro>();
			// Skips objects without text, with empty text or with alpha at or below 0.01, and the
			// labels already printed.
			if (t == null || string.IsNullOrEmpty(t.text) || t.color.a <= 0.01f || labels.Contains(g)) continue;
			o.AppendLine("  " + g.name + " \"" + One(t.text) + "\" " + P(g.transform.position));
		}
		string a = HostAudio.Describe();
		if (a != null) o.AppendLine("sound: " + a);
		s_Map map = Map;
		if (map != null && map.nests != null)
		{
			// The first nest within 0.3 of the player, measured by Manhattan distance. With none,
			// the index is -1 and prints "player at nest 0".
			int marker = Array.FindIndex(map.nests, n => Math.Abs(map.player.transform.position.x - n.transform.position.x) + Math.Abs(map.player.transform.position.y - n.transform.position.y) < 0.3f);
			// One digit per nest, giving the index of its sprite in pNests; a sprite not in pNests
			// prints -1. The path number is the count of active way pieces plus 1.
			o.AppendLine("nests (sprite 0 new, 1 done, 2 done with side task): " + string.Concat(map.nests.Select(n => Array.IndexOf(map.pNests, n.GetComponent<SpriteRenderer>().sprite)))
				+ (map.player.activeSelf ? ", player at nest " + (marker + 1) : "") + ", path to nest " + (Enumerable.Range(0, map.way.transform.childCount).Count(i => map.way.transform.GetChild(i).gameObject.activeSelf) + 1));
		}
		s_Level l = Level;
		// The board is drawn only once the level's grid has been built.
		if (l != null && l.Map != null && l.Map[1, 1] != null) Board(o, l);
		return o.ToString().TrimEnd();
	}

	/// <summary>
	/// Indexed by bonus kind 1..5. Kinds outside that range fall back to 'B', so index 0 is never
	/// read.
	/// </summary>
	static readonly string bonus = "?BRLPH";

	// one character a cell, see README; the selected cell is marked with '*' before it
	public static char Cell(s_Level l, int x, int y)
	{
		GameObject m = l.Map[x, y];
		// A missing or inactive block prints a blank, whatever lies on it.
		if (m == null || !m.activeSelf) return ' ';
		// The boss covers two cells: boss_pos and the one to its right on the same row.
		if (l.boss && (l.boss_pos.Y == y && (l.boss_pos.X == x || l.boss_pos.X + 1 == x))) return 'X';
		GameObject g = l.Objects[x, y];
		s_Object o = g == null || !g.activeSelf ? null : g.GetComponent<s_Object>();
		if (o != null)
			switch (o.objType)
			{
				// small comes before bounded, and a plain bird prints its kind as a digit. For
				// example, kind 3 prints '3'.
				case 1: return o.small ? 'e' : o.bounded ? 'b' : (char)('0' + o.kind);
				case 2: return 'k';
				case 3: return 'C';
				case 4: return o.kind >= 1 && o.kind <= 5 ? bonus[o.kind] : 'B';
				case 5: return 'c';
				case 6: return o.small ? 'e' : o.bounded ? 'b' : 'r';
				case 7: return o.small ? 'e' : o.bounded ? 'w' : 'W';
				case 9: return 'X';
			}
		// Types not listed above fall through to the block checks. These checks expect every
		// active map cell to carry s_Block.
		s_Block b = m.GetComponent<s_Block>();
		if (b.newcat != null) return 's';
		if (b.gate != null) return b.gate.GetComponent<s_Gate>().opened ? 'g' : 'G';
		// Arrow kinds 1..4 map to ^, >, v and < in that order. Other kinds print '.'.
		if (b.arrow && b.kind >= 1 && b.kind <= 4) return "^>v<"[b.kind - 1];
		return '.';
	}

	static void Board(StringBuilder o, s_Level l)
	{
		o.AppendLine("level " + s_Player.level + " (location " + s_Player.location + "), score " + s_Player.levelScore + ", moves " + s_Player.moves);
		GameObject gi = GameObject.Find("GameInterface");
		if (gi != null)
		{
			s_GameInterface s = gi.GetComponent<s_GameInterface>();
			o.AppendLine("task 1: " + s.task1value.GetComponent<TextMeshPro>().text + " | task 2 (" + l.taskIndex + " " + l.taskValue + "): " + s.task2value.GetComponent<TextMeshPro>().text
				+ " | HUD score " + s.scoreValue.text);
		}
		StringBuilder h = new StringBuilder("     ");
		// The five-space lead matches the "  {0,2} " row prefix, and each column is two
		// characters: a marker slot and the cell. Only the inner cells 1..width-2 are shown.
		for (int x = 1; x < l.levelwidth - 1; x++) h.Append(' ').Append(x % 10);
		o.AppendLine(h.ToString());
		List<string> chests = new List<string>(), gates = new List<string>();
		for (int y = 1; y < l.levelheight - 1; y++)
		{
			StringBuilder r = new StringBuilder(string.Format("  {0,2} ", y));
			for (int x = 1; x < l.levelwidth - 1; x++)
			{
				char c = Cell(l, x, y);
				// A space or '*' goes before each cell, so the columns stay aligned under the
				// header digits.
				r.Append(x == l.Checked_x && y == l.Checked_y ? '*' : ' ').Append(c);
				// Chests list kind + 1 as their lock count. For example, a chest of kind 2 prints
				// ":3".
				if (c == 'C') chests.Add(x + "," + y + ":" + (l.Objects[x, y].GetComponent<s_Object>().kind + 1));
				GameObject g = l.Map[x, y].activeSelf ? l.Map[x, y].GetComponent<s_Block>().gate : null;
				// The countdown is the index of the active number child, or -1 when none is
				// active.
				if (g != null) gates.Add(x + "," + y + ":" + Array.FindIndex(g.GetComponent<s_Gate>().numbers, n => n.activeSelf));
			}
			// Trailing blanks from empty cells at the row's end are trimmed.
			o.AppendLine(r.ToString().TrimEnd());
		}
		if (chests.Count > 0) o.AppendLine("chests (cell:locks): " + string.Join(" ", chests));
		if (gates.Count > 0) o.AppendLine("gates (cell:countdown shown): " + string.Join(" ", gates));
	}
}
