// Stand-in for Unity's engine API (animation, audio, particles, rendering, camera, 2D physics), headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class AudioClip : Object { public float length; public AudioClip(string name, float length) { this.name = name; this.length = length; } }

	public class AnimationEvent
	{
		public float time; public string functionName;
		public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public class AnimationClip : Object
	{
		public float length; public bool loop; public string next;
		internal AnimationEvent[] events;
		public AnimationClip(string name, float length, params AnimationEvent[] events)
		{
			this.name = name; this.length = length;
			this.events = (AnimationEvent[])events.Clone();
			Array.Sort(this.events, (a, b) => a.time.CompareTo(b.time));
		}
	}

	public class RuntimeAnimatorController : Object
	{
		internal AnimationClip[] clips;
		public RuntimeAnimatorController(params AnimationClip[] clips) { this.clips = clips; }
	}

	// plays one clip at a time: advances the play head, fires events by name on the object's scripts, loops or moves on
	class ClipPlayer
	{
		readonly Component owner;
		readonly Func<string, AnimationClip> find;
		internal AnimationClip clip;
		float t;
		int ev, gen;

		internal ClipPlayer(Component owner, Func<string, AnimationClip> find) { this.owner = owner; this.find = find; }

		internal void Play(AnimationClip c) { if (c == null) return; clip = c; t = 0; ev = 0; gen++; }
		internal void Play(string name) { Play(find(name)); }

		internal void Advance(float dt)
		{
			for (int guard = 0; clip != null && guard < 100; guard++)
			{
				int g = gen;
				float end = t + dt;
				while (ev < clip.events.Length && clip.events[ev].time <= end)
				{
					t = clip.events[ev++].time;
					foreach (Component c in owner.gameObject.comps.ToArray())
						if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, clip.events[ev - 1].functionName);
					if (g != gen || owner.destroyed || !owner.gameObject.activeInHierarchy) return;
				}
				if (end < clip.length) { t = end; return; }
				dt = end - clip.length;
				if (clip.loop) { t = 0; ev = 0; if (clip.length <= 0) return; }
				else if (clip.next != null && find(clip.next) != null) Play(clip.next);
				else { t = clip.length; return; }
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController ctrl;
		public float speed = 1;
		public AnimatorUpdateMode updateMode;
		[NonSerialized] internal ClipPlayer player;

		public Animator() { player = new ClipPlayer(this, n => ctrl == null ? null : Array.Find(ctrl.clips, c => c.name == n)); }

		public RuntimeAnimatorController runtimeAnimatorController { get { return ctrl; } set { ctrl = value; Rebind(); } }
		public void Play(string stateName) { player.Play(stateName); }
		public void Update(float deltaTime) { player.Advance(deltaTime * speed); }
		/// <summary>
		/// Rebind starts the controller's first clip, unlike Unity, which goes back to the
		/// controller's default state, and that need not be its first clip.
		/// </summary>
		public void Rebind() { player.clip = null; if (ctrl != null && ctrl.clips.Length > 0) player.Play(ctrl.clips[0]); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = player.clip == null ? null : player.clip.name }; }
		internal override void Enabled() { Rebind(); }
	}

	public class Animation : Behaviour
	{
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] internal ClipPlayer player;

		public Animation() { player = new ClipPlayer(this, n => { int i = names.IndexOf(n); return i < 0 ? null : clips[i]; }); }
		public void AddClip(AnimationClip clip, string newName) { names.Add(newName); clips.Add(clip); }
		public void Play(string animation) { player.Play(animation); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float t;

		public bool isPlaying { get { return !paused && playing; } }
		public float time { get { return t; } set { t = value; } }
		public void Play() { playing = clip != null; paused = false; t = 0; }
		public void Stop() { playing = paused = false; t = 0; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }

		internal void Advance(float dt)
		{
			if (paused || !playing) return;
			t += dt * Math.Abs(pitch);
			if (t < clip.length) return;
			if (loop && clip.length > 0) t %= clip.length; else { playing = false; t = 0; }
		}
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1;
		public bool enableEmission = true;
		float simulated;
		/// <summary>
		/// Simulate only keeps a running time and makes no particles, unlike Unity's
		/// ParticleSystem.Simulate, which moves the particles on.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { simulated = restart ? t : simulated + t; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
		public bool enabled = true;
		[NonSerialized] Material mat;
		// each renderer (and each copy) gets its own material instance
		public Material material { get { return mat ?? (mat = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public float orthographicSize = 5;
		public Camera() { all.Add(this); }

		public static Camera main
		{
			get
			{
				// With no enabled camera tagged MainCamera this gives the first live, enabled one,
				// unlike Unity, where Camera.main is then null.
				all.RemoveAll(c => c.destroyed);
				Camera first = null;
				foreach (Camera c in all)
					if (c.go != null && c.go.live && c.onEnabled) { if (c.go.tag == "MainCamera") return c; if (first == null) first = c; }
				return first;
			}
		}

		float HalfW { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfW, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / HalfW + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1), offset;

		internal bool Contains(Vector2 p)
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
			// The box is tested unrotated and its offset is not scaled, unlike Unity, where the
			// collider turns and scales with its transform, offset included.
			return Math.Abs(p.x - c.x - offset.x) <= hw && Math.Abs(p.y - c.y - offset.y) <= hh;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		// only the zero direction is used: every active box collider under the point
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			// The direction is ignored and only enabled box colliders are tested, unlike Unity,
			// which casts along the direction and tests every kind of Collider2D.
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (GameObject g in Engine.live.ToArray())
				foreach (Component c in g.comps)
					if (c is BoxCollider2D && c.onEnabled && ((BoxCollider2D)c).Contains(origin)) hits.Add(new RaycastHit2D { collider = (Collider2D)c });
			return hits.ToArray();
		}
	}
}
