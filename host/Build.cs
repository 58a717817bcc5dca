// Small helpers that stand in for the editor: objects, texts, buttons, placeholder sprites, clips and animators.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class B
{
	static readonly MethodInfo add = typeof(GameObject).GetMethod("AddComponent");

	public static Component Add(GameObject g, Type t) { return (Component)add.MakeGenericMethod(t).Invoke(g, null); }

	public static GameObject Obj(string name, GameObject parent, float x, float y, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in comps) Add(g, t);
		return g;
	}

	public static GameObject Obj(string name, GameObject parent, params Type[] comps) { return Obj(name, parent, 0, 0, comps); }

	public static T Get<T>(this GameObject g) where T : Component { return g.GetComponent<T>(); }

	public static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y, typeof(SpriteRenderer));
		g.Get<SpriteRenderer>().sprite = new Sprite(name);
		return g;
	}

	public static GameObject Txt(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject g = Obj(name, parent, x, y, typeof(TextMeshPro));
		g.Get<TextMeshPro>().text = text;
		return g;
	}

	// a "Button" tagged box with s_Button and the label child "Text"; the text's Scale (2,2 by default) doubles the box
	public static GameObject Btn(string name, GameObject parent, float x, float y, TButtonKind kind = TButtonKind.None, GameObject owner = null)
	{
		GameObject g = Obj(name, parent, x, y, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(s_Button));
		g.tag = "Button";
		g.Get<BoxCollider2D>().size = new Vector2(1.0f, 0.35f);
		s_Button b = g.Get<s_Button>();
		b.kind = kind;
		b.owner = owner;
		Txt("Text", g, 0, 0);
		return g;
	}

	public static Sprite[] Sprites(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = new Sprite(name + "_" + i);
		return s;
	}

	public static AudioClip Sound(string name, float length = 0.5f) { return new AudioClip(name, length); }

	// a clip of `length` seconds; events "Name" fire at the end, "Name@t" at time t
	public static AnimationClip A(string name, float length, params string[] events)
	{
		List<AnimationEvent> ev = new List<AnimationEvent>();
		foreach (string e in events)
		{
			int at = e.IndexOf('@');
			ev.Add(at < 0 ? new AnimationEvent(length, e) : new AnimationEvent(float.Parse(e.Substring(at + 1)), e.Substring(0, at)));
		}
		return new AnimationClip(name, length, ev.ToArray());
	}

	// an idle default state, then one state a pair: name, event at its end
	public static Animator Anim(GameObject g, params AnimationClip[] clips)
	{
		Animator a = g.Get<Animator>() ?? g.AddComponent<Animator>();
		a.runtimeAnimatorController = new RuntimeAnimatorController(clips);
		return a;
	}

	public static Animator Panel(GameObject g, string state, params string[] pairs)
	{
		List<AnimationClip> c = new List<AnimationClip> { A("Stoped", 0) };
		for (int i = 0; i < pairs.Length; i += 2) c.Add(A(pairs[i], 0.3f, pairs[i + 1].Split(' ')));
		if (state != null) g.AddComponent<HostPanel>().state = state;
		return Anim(g, c.ToArray());
	}

	public static Animation Legacy(GameObject g, params AnimationClip[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		return a;
	}

	public static GameObject Prefab(GameObject g) { return Engine.MakePrefab(g); }
}

/// <summary>
/// Stands in for a panel's show/hide animation moving it on and off the screen: while its s_Common
/// state is 0 the panel is off screen, so its colliders take no taps and `show` skips it.
/// </summary>
public class HostPanel : MonoBehaviour
{
	public string state;
	int last = -1;

	// "isIgmNow-isOptionsNow": shown while the first state is not 0 and the ones after '-' are 0 (covered)
	public int State()
	{
		string[] s = state.Split('-');
		for (int i = 1; i < s.Length; i++) if (Value(s[i]) != 0) return 0;
		return Value(s[0]);
	}

	static int Value(string f) { return (int)typeof(s_Common).GetField(f).GetValue(null); }

	void Update()
	{
		int on = State() != 0 ? 1 : 0;
		if (on == last) return;
		last = on;
		List<Transform> all = new List<Transform>();
		Walk(transform, all);
		foreach (Transform t in all) { BoxCollider2D c = t.gameObject.Get<BoxCollider2D>(); if (c != null) c.enabled = on == 1; }
	}

	void OnEnable() { last = -1; Update(); }

	public static void Walk(Transform t, List<Transform> all) { all.Add(t); foreach (Transform k in t) Walk(k, all); }

	// false when the object lies under a panel that is off screen
	public static bool Shown(GameObject g)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			HostPanel p = t.gameObject.Get<HostPanel>();
			if (p != null && p.State() == 0) return false;
		}
		return true;
	}
}

/// <summary>
/// Stands in for the intro/outro video player: after `length` seconds, or a tap on the skip text,
/// it switches its object off (s_Intro/s_Outro.OnDisable then lead on).
/// </summary>
public class HostVideo : MonoBehaviour
{
	public float length = 3f;
	public GameObject skip;
	float t;

	void Start() { s_Text.AssignText(skip, s_Text.video_skip); }

	void Update()
	{
		t += Time.unscaledDeltaTime;
		bool tap = false;
		if (Input.GetMouseButtonDown(0))
			foreach (RaycastHit2D h in Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero))
				tap |= h.collider.gameObject == skip;
		if (t >= length || tap) gameObject.SetActive(false);
	}
}
