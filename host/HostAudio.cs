// The scene's sound object: s_Audio with one AudioSource a field and silent placeholder clips of a length.
using System;
using System.Reflection;
using UnityEngine;
using static B;

public static class HostAudio
{
	// in every scene: each scene has its own sound object
	public static void Build()
	{
		GameObject a = Obj("Audio", null, typeof(s_Audio));
		s_Audio s = a.Get<s_Audio>();
		foreach (FieldInfo f in typeof(s_Audio.Sfx).GetFields()) f.SetValue(s.sfx, Source(a, f.Name));
		foreach (FieldInfo f in typeof(s_Audio.Clips).GetFields())
		{
			int n = f.Name == "clip_object_pick" ? 7 : f.Name == "clip_object_loop" ? 5 : 2;
			if (f.FieldType == typeof(AudioClip)) f.SetValue(s.clips, Sound(f.Name));
			else f.SetValue(s.clips, Array.ConvertAll(new int[n], i => Sound(f.Name)));
		}
		s.music.music = new[] { Source(a, "music_1"), Source(a, "music_2") };
		s.music_tracks.music_map = Sound("music_map", 60f);
		// longer than any <Music> duration (90 s), so a level's playlist advances
		s.music_tracks.music_game = new[] { Sound("music_game_1", 120f), Sound("music_game_2", 120f), Sound("music_game_3", 120f) };
		s.ambiences_clips.ambience_day = Sound("ambience_day", 30f);
		s.ambiences_clips.ambience_map = Sound("ambience_map", 30f);
		s.ambiences_clips.ambience_rain = Sound("ambience_rain", 30f);
		s.ambience = Source(a, "ambience");
	}

	static AudioSource Source(GameObject a, string name) { return Obj(name, a, typeof(AudioSource)).Get<AudioSource>(); }

	static string Playing(AudioSource s)
	{
		return s == null || s.clip == null || !s.isPlaying ? "-" : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1:0.#} s, vol {2:0.##})", s.clip.name, s.time, s.volume);
	}

	// what plays now: the current music and ambience of s_Audio, the main menu's own track and its night
	public static string Describe()
	{
		s_Audio s = s_Audio.instance;
		if (s == null) return null;
		string r = "music " + Playing(s.music.music[s.music.index]) + ", ambience " + Playing(s.ambience);
		GameObject mm = GameObject.Find("MM_Music");
		if (mm != null) r += ", menu track " + Playing(mm.GetComponent<s_MM_Music>().mus) + (mm.GetComponent<s_MM_Music>().night.activeSelf ? ", night" : "");
		return r;
	}
}
