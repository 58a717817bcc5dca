// Placeholder assets for the game's board: the s_Prefabs prefabs, the ground templates and the Location
// shake states. Blank sprites; animator clips only carry the animation events the scripts expect.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the placeholder prefabs a location needs. Make creates each object, Piece adds s_Object
/// data, and Done hands the finished root to Engine.MakePrefab. Fill, FillMapStructure and
/// LocationController are the entry points that Scenes.Location calls.
/// </summary>
public static class GamePrefabs
{
	/// <summary>
	/// Finds the open generic AddComponent by name, so MakeGenericMethod can close it over a Type
	/// that is only known at run time. Array.Find returns the first method that matches.
	/// </summary>
	static readonly MethodInfo add = Array.Find(typeof(GameObject).GetMethods(), m => m.Name == "AddComponent" && m.IsGenericMethodDefinition);

	/// <summary>
	/// Turns each (time, method) pair into an AnimationEvent at that time and stores next as given.
	/// Once and DropCat pass null, so their clips get no next clip.
	/// </summary>
	static AnimationClip Clip(string name, float len, string next, params (float t, string m)[] ev)
	{
		AnimationClip c = new AnimationClip(name, len, Array.ConvertAll(ev, e => new AnimationEvent(e.t, e.m)));
		c.next = next;
		return c;
	}
	/// <summary>
	/// A one-second clip with no events and the loop flag set. It serves as the resting state of
	/// most controllers here.
	/// </summary>
	static AnimationClip Loop(string name) { AnimationClip c = new AnimationClip(name, 1f); c.loop = true; return c; }
	static RuntimeAnimatorController Ctrl(params AnimationClip[] clips) { return new RuntimeAnimatorController(clips); }
	/// <summary>
	/// A controller with a single looping clip. Pieces, effects and flying objects use it when the
	/// scripts need no events.
	/// </summary>
	static RuntimeAnimatorController Idle(string name) { return Ctrl(Loop(name)); }
	// one clip that fires its events once and holds at the end
	static RuntimeAnimatorController Once(string name, float len, params (float, string)[] ev) { return Ctrl(Clip(name, len, null, ev)); }

	// A root is built inactive (so no Awake runs before MakePrefab); a child is parented first for the same reason.
	static GameObject Make(string name, Transform parent, RuntimeAnimatorController ctrl, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if (parent == null) go.SetActive(false); else go.transform.parent = parent;
		// Each object gets a SpriteRenderer whose blank sprite carries the object's own name,
		// whether it is a root or a child.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		if (ctrl != null) go.AddComponent<Animator>().runtimeAnimatorController = ctrl;
		// Each Type in comps is added in the order given, after the SpriteRenderer and any
		// Animator.
		foreach (Type t in comps) add.MakeGenericMethod(t).Invoke(go, null);
		return go;
	}
	static GameObject Child(GameObject parent, string name, bool active = true, RuntimeAnimatorController ctrl = null, params Type[] comps)
	{
		GameObject go = Make(name, parent.transform, ctrl, comps);
		// Make leaves a parented object active, so this flag alone decides whether the child
		// starts hidden. Gate numbers, bubbles, birds and the fly child start hidden.
		go.SetActive(active);
		return go;
	}
	/// <summary>
	/// MakePrefab runs while the root is still inactive from Make. Only afterwards does the root
	/// take the requested state, and go itself is returned. DropCat and the move prefabs pass false
	/// and stay inactive.
	/// </summary>
	static GameObject Done(GameObject go, bool active = true) { Engine.MakePrefab(go); go.SetActive(active); return go; }
	/// <summary>
	/// An effect root with its controller and scripts, registered as a prefab and left active.
	/// </summary>
	static GameObject Fx(string name, RuntimeAnimatorController ctrl, params Type[] comps) { return Done(Make(name, null, ctrl, comps)); }
	/// <summary>
	/// Calls f for 0..n-1 in order and stores each result at its index. For example, Many(3, f)
	/// yields f(0), f(1), f(2).
	/// </summary>
	static GameObject[] Many(int n, Func<int, GameObject> f) { GameObject[] a = new GameObject[n]; for (int i = 0; i < n; i++) a[i] = f(i); return a; }

	// an s_Object template: index is its slot in pObjects_IdleAnimations (used to restore the controller)
	static GameObject Piece(int index, string name, int type, int kind, bool bounded = false, bool small = false, RuntimeAnimatorController ctrl = null)
	{
		// Unless a controller is given, the piece idles on a clip named name + "_idle"; for
		// example, "bird_2" idles on "bird_2_idle".
		GameObject go = Make(name, null, ctrl ?? Idle(name + "_idle"), typeof(s_Object));
		s_Object o = go.GetComponent<s_Object>();
		// bounded and small default to false. HostSession.Cell reads objType, kind, bounded and
		// small to pick a character.
		o.index = index; o.objType = type; o.kind = kind; o.bounded = bounded; o.small = small;
		return go;
	}

	static GameObject Gate()
	{
		// The open and close clips fire their events at the end (0.5 s) and name the matching rest
		// loop as their next clip.
		GameObject go = Make("gate", null, Ctrl(Loop("gate_opened"), Loop("gate_closed"),
			Clip("gate_open_animation", 0.5f, "gate_opened", (0.5f, "FinishOpening")),
			Clip("gate_close_animation", 0.5f, "gate_closed", (0.5f, "FinishClosing"))), typeof(s_Gate));
		// Ten hidden children number_0..number_9 fill s_Gate.numbers. The board listing prints the
		// index of the active one as the gate's countdown.
		go.GetComponent<s_Gate>().numbers = Many(10, i => Child(go, "number_" + i, false));
		return Done(go);
	}

	static GameObject Chest(int index, int chains)
	{
		// kind holds the chain count, and the name uses chains + 1. For example, slot 22 gives
		// chains 1, so the name is "chest_2" and kind is 1.
		GameObject go = Piece(index, "chest_" + (chains + 1), 3, chains);
		// Adds chains + 1 chain children, so slot 21 gets p_Chain_1 only and slot 23 gets
		// p_Chain_1..p_Chain_3.
		for (int i = 1; i <= chains + 1; i++) Child(go, "p_Chain_" + i);
		return Done(go);
	}

	static GameObject Boss()
	{
		// The boss takes slot 24 and objType 9. Feeding returns to idle, while the first sleep
		// clip has no next clip and ends with BossDefeatedEvent.
		GameObject go = Piece(24, "boss", 9, 0, ctrl: Ctrl(Loop("objects_idle_5"),
			Clip("Cat_Boss_feed_animation", 1f, "objects_idle_5", (1f, "FinishFeedingBoss")),
			Clip("Cat_Boss_Sleep_animation", 1.5f, null, (1.5f, "BossDefeatedEvent")),
			Loop("Cat_Boss_Sleep_2_animation")));
		// Four plain active children with the names the boss script looks for.
		foreach (string n in new[] { "hamburger", "indicator_panel", "indicator_progress", "fx_left" }) Child(go, n);
		return Done(go);
	}

	// walls 30..53 (s_Level.GetWallIndex): 30/31 and 38/39 plain, 32/33 and 40/41 bound, other pairs plain/bound
	static bool WallBound(int i) { return i < 34 ? i >= 32 : i >= 38 && i < 42 ? i >= 40 : i % 2 == 1; }

	static GameObject Slot(int i)
	{
		// Slot ranges: 0 key; 1..6 birds; 7..12 bound birds; 13..17 cats; 18..19 crows; 20 gate;
		// 21..23 chests; 24 boss; 25..29 bonuses; 30 and above walls.
		if (i == 0) return Done(Piece(0, "key", 2, 0));
		if (i <= 6) return Done(Piece(i, "bird_" + i, 1, i));
		// For example, i = 9 gives "bound_bird_3" with objType 1, kind 3 and bounded set.
		if (i <= 12) return Done(Piece(i, "bound_bird_" + (i - 6), 1, i - 6, true));
		if (i <= 17) return Done(Piece(i, "cat_" + (i - 12), 5, i - 12));
		// Both crows use kind 7 and objType 6. Only slot 19 is bounded.
		if (i <= 19) return Done(Piece(i, i == 18 ? "crow" : "bound_crow", 6, 7, i == 19));
		if (i == 20) return Gate();
		// Chains run from 0 to 2, so slot 21 is the one-chain chest and slot 23 the three-chain
		// chest.
		if (i <= 23) return Chest(i, i - 21);
		if (i == 24) return Boss();
		// The bonus kind is i - 24, so slot 25 is bonus_1 with kind 1 and slot 29 is bonus_5 with
		// kind 5.
		if (i <= 29) return Done(Piece(i, "bonus_" + (i - 24), 4, i - 24));
		return Done(Piece(i, "wall_" + i, 7, 0, WallBound(i)));
	}

	static GameObject MatchCat(int k)
	{
		GameObject go = Make("cat_" + k + "_match", null, Idle("cat_match"), typeof(s_MatchCat));
		s_MatchCat m = go.GetComponent<s_MatchCat>();
		// Acceleration and top speed for s_MatchCat's flight.
		m.speedAcc = 3f; m.speedMax = 4f;
		Child(go, "fly_animation", false, Idle("cat_fly"));
		m.bubbles = Many(4, i => Child(go, "bubble_" + (i + 1), false));
		m.birds = Many(4, i => Child(go, "bird_" + (i + 1), false, Idle("bird_fly"), typeof(s_MatchCatBird)));
		// Each bird gets its back-reference only after all four exist. This loop therefore has to
		// follow the Many call.
		foreach (GameObject b in m.birds) b.GetComponent<s_MatchCatBird>().sMatchCat = m;
		return Done(go);
	}

	// built inactive: s_Droped_Cat.CreateCat places it, then activates it, which starts "Cat_1_drop_create"
	static GameObject DropCat(int k)
	{
		// The create clip fires FinishCreating at its end. The drop clip fires MiddleDrop at 0.5
		// s, FinishDroping at 0.7 s and Kill at 1 s.
		GameObject go = Make("cat_" + k + "_drop", null, Ctrl(Clip("Cat_1_drop_create", 0.5f, null, (0.5f, "FinishCreating")),
			Clip("Cat_1_drop_drop", 1f, null, (0.5f, "MiddleDrop"), (0.7f, "FinishDroping"), (1f, "Kill"))), typeof(s_Droped_Cat));
		Child(go, "cat");
		Child(go, "fx");
		return Done(go, false);
	}

	static GameObject JumpCat()
	{
		GameObject go = Make("cat_5_jump", null, Once("Cat_5_jump", 0.4f, (0.4f, "DoJumpEvent")), typeof(s_JumpingCat));
		GameObject ps = Child(go, "ps");
		ps.AddComponent<ParticleSystem>();
		// The ParticleSystem is added to the ps child after that child is built, and s_JumpingCat
		// is given the child object.
		go.GetComponent<s_JumpingCat>().ps = ps;
		return Done(go);
	}

	static GameObject Nestling()
	{
		GameObject go = Make("nestling_escape", null, Once("nestling_escape", 1f, (0.6f, "StartFlyEvent"), (1f, "Kill")), typeof(s_CagedNestling));
		Child(go, "cage_opened");
		Child(go, "chain_1_animation");
		Child(go, "fx_1");
		// The flying nestling starts hidden under the escape object, with its own fly loop and
		// s_FlyingNestling.
		Child(go, "nestling_fly_animation", false, Idle("nestling_fly"), typeof(s_FlyingNestling));
		return Done(go);
	}

	/// <summary>
	/// Activate fires halfway through the clip (0.3 s), and Kill fires at its end.
	/// </summary>
	static GameObject Explosion(string name) { return Fx(name, Once(name, 0.6f, (0.3f, "Activate"), (0.6f, "Kill")), typeof(s_Bonus_explosion)); }

	public static void Fill(s_Prefabs p)
	{
		// 54 entries, indices 0..53, cover every range in Slot, including walls 30..53.
		p.pObjects_IdleAnimations = Many(54, Slot);
		// Eggs 0..5 are small birds with slot index and kind i + 1. Egg 6 is the crow egg, with
		// slot 18, objType 6 and kind 7, so Cell prints 'e' for all seven.
		p.pBirds_EggSprites = Many(7, i => Done(i < 6 ? Piece(i + 1, "egg_" + (i + 1), 1, i + 1, small: true) : Piece(18, "crow_egg", 6, 7, small: true)));
		p.pBirds_ChosenSprites = Many(7, i => Fx("chosen_" + (i + 1), Idle("chosen_" + (i + 1))));
		p.pBirds_FlyAnimations = Many(7, i => Fx("fly_" + (i + 1), Idle("fly_" + (i + 1)), typeof(s_FlyingBird)));
		p.pBirds_GrowUpSprites = Many(7, i => Fx("growup_" + (i + 1), Once("growup", 0.6f, (0.5f, "GrowUpEvent"), (0.6f, "Kill")), typeof(s_GrowupBird)));
		p.pBirds_Shocked = Many(7, i => Fx("shocked_" + (i + 1), Once("shocked", 0.5f, (0f, "StartShocked"), (0.5f, "Kill")), typeof(s_Bird_Shocked)));
		p.pBirds_Burn = Fx("burn", Once("burn", 0.5f, (0.5f, "Kill")), typeof(s_Bird_Burned));
		p.pBirds_UnboundSprite = Fx("unbound", Once("unbound", 0.5f, (0.5f, "OnFinishAnimation")), typeof(s_UnboundBird));
		p.pCats_MatchAnimations = Many(5, i => MatchCat(i + 1));
		// The drop cats stay inactive because s_Droped_Cat.CreateCat activates them itself.
		p.rCats_DropAnimations = Many(5, i => DropCat(i + 1));
		p.pCat4_MoveAnimation = Many(4, d => Fx("cat_4_move_" + d, Idle("cat_4_move"), typeof(s_MovingCat)));
		p.pCat5_JumpAnimation = JumpCat();
		// The nestling escape sits at index 0, followed by the two chain-open effects.
		p.pNestling_EscapeAnimations = new[] { Nestling(),
			Fx("chain_2_open", Once("chain_open", 0.5f, (0.5f, "Kill")), typeof(s_ChainOpen)),
			Fx("chain_3_open", Once("chain_open", 0.5f, (0.5f, "Kill")), typeof(s_ChainOpen)) };
		p.pBonuses_Explosion = Many(3, i => Explosion("bonus_" + (i + 1) + "_explosion"));
		p.pBonus4_Exp_colors = Many(6, i => Explosion("bonus_4_explosion_" + (i + 1)));
		p.pWall_Explosions = new[] { Fx("wall_explosion", Once("wall_explosion", 0.5f, (0.5f, "Kill")), typeof(s_Bird_Burned)) };
		p.pWall_Unbound = Fx("wall_unbound", Once("wall_unbound", 0.5f, (0.5f, "Kill")), typeof(s_ChainOpen));
		// move and match-cat sources: CreateObjectsPrefabs builds the 2-D arrays from them
		// (move prefabs are inactive: s_Level makes its MovedObjects slots from [0,0] and s_MovingObject.StartMoving activates them)
		p.pBirds_MoveAnimations_list = Many(28, i => Done(Make("move_" + (i / 4 + 1) + "_" + i % 4, null, Idle("move_" + i % 4), typeof(s_MovingObject)), false));
		// 12 entries, named by i / 2 + 1 and i % 2. For example, i = 7 gives "match_cat_bird_4_1".
		p.pBirds_MatchCatAnimations_list = Many(12, i => Fx("match_cat_bird_" + (i / 2 + 1) + "_" + i % 2, Idle("match_cat_bird")));
		p.pBonus2_Rockets = Many(6, i => Fx("rocket_" + (i + 1), Idle("rocket"), typeof(s_Bonus2_rocket)));
		p.pBonus3_Lightning = Fx("lightning", Idle("lightning"), typeof(s_Bonus3_lightning));
		p.pBonus4_Drops = Many(6, i => Fx("paint_drop_" + (i + 1), Idle("paint_drop"), typeof(s_Bonus4_drop)));
	}

	// Ground: s_Block with a hidden light child; "stoped" rests, "move_object_1" is the bounce under a moving piece.
	static GameObject Ground(string name, bool arrow)
	{
		// Grounds rest on "stoped". The bounce clip names "stoped" as its next clip.
		GameObject go = Make(name, null, Ctrl(Loop("stoped"), Clip("move_object_1", 0.3f, "stoped")), typeof(s_Block));
		s_Block b = go.GetComponent<s_Block>();
		// The light child is hidden at first and handed to s_Block.
		b.lightSprite = Child(go, "light", false);
		b.arrow = arrow;
		return Done(go);
	}

	// Default grid: cell (i,j) at pos + (i-1, j-1) * offsets, 0.6 apart; rows grow downwards; inner cells 1..16 x 1..8 centred on 0,0.
	public static void FillMapStructure(s_GenerateMapStructure g)
	{
		g.kind = "default";
		g.pos = new[] { new Vector2(-4.5f, 2.1f) };
		g.offsets = new[] { new Vector2(0.6f, -0.6f) };
		g.у_offsets = new[] { new Vector2(0, 0) };
		g.z = 0;
		g.chessOrder = false;
		g.GroundTemplate = new[] { Ground("ground", false) };
		// Four arrow grounds, arrow_1..arrow_4. HostSession.Cell draws arrow blocks with kind 1..4
		// as ^ > v <.
		g.ArrowsTemplate = Many(4, i => Ground("arrow_" + (i + 1), true));
	}

	public static RuntimeAnimatorController LocationController()
	{
		// The idle loop comes first. Both shake clips name it as their next clip.
		return Ctrl(Loop("loc_1_idle"), Clip("loc_1_shake_1", 0.5f, "loc_1_idle"), Clip("loc_1_shake_2", 0.5f, "loc_1_idle"));
	}
}
