using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The scene's sound object: one source per effect, the clip sets, two music sources used in turn
/// and one ambience source. Each scene has its own, so a scene plays only what it asks for (the
/// main menu plays its own track).
/// </summary>
public class s_Audio : MonoBehaviour
{
	[System.Serializable]
	public class Sfx
	{
		public AudioSource sfx_button_click, sfx_popup, sfx_dialog_panel, sfx_task_panel, sfx_result_string, sfx_result_task, sfx_finishlevel;
		public AudioSource sfx_object_pick, sfx_object_loop, sfx_object_move, sfx_growup, sfx_bird_match, sfx_bird_unbound, sfx_nestling_open;
		public AudioSource sfx_bomba_burn, sfx_bomba_exp, sfx_fireworks_exp, sfx_lightning_exp, sfx_paint_exp, sfx_wall_destroy, sfx_gates, sfx_boss;
		public AudioSource sfx_cat_move, sfx_cat_jump, sfx_cat_drop, sfx_cat_match;
	}

	[System.Serializable]
	public class Clips
	{
		public AudioClip clip_bird_match, clip_cat_match;
		public AudioClip[] clip_object_pick;	// 0 bird/crow, 1-5 bonus kind, 6 key
		public AudioClip[] clip_object_loop;	// 0 key, 1-4 bonus kind
		public AudioClip[] clip_object_move;	// 0 bird/crow, 1 other pieces
		public AudioClip[] clip_boss, clip_dialog_panel, clip_finishlevel, clip_nestling_open, clip_popup, clip_result_task, clip_task_panel, clip_wall_destroy;	// 2 each
	}

	[System.Serializable]
	public class Music
	{
		public AudioSource[] music;	// the music sources, used in turn by ChangeMusic
		public int index;			// the one playing now
	}

	[System.Serializable]
	public class MusicTracks
	{
		public AudioClip[] music_game;	// level tracks, <Music index> 1-based
		public AudioClip music_map;
	}

	[System.Serializable]
	public class AmbiencesClips
	{
		public AudioClip ambience_day, ambience_map, ambience_rain;
	}

	public static s_Audio instance;

	public Sfx sfx = new Sfx();
	public Clips clips = new Clips();
	public Music music = new Music();
	public MusicTracks music_tracks = new MusicTracks();
	public AmbiencesClips ambiences_clips = new AmbiencesClips();
	public AudioSource ambience;

	[HideInInspector]
	public int levelNowPlayingTrack = -1;	// entry of s_Level.levelMusic playing now, -1: no level playlist

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// the player's volumes are loaded by now
		UpdateVolume();
	}

	public void PlaySfx(AudioSource s)
	{
		s.Play();
	}

	public void PlaySfx(AudioSource s, AudioClip clip)
	{
		s.clip = clip;
		s.Play();
	}

	public void StopSfx(AudioSource s)
	{
		s.Stop();
	}

	public void ChangePitch(AudioSource s, float pitch)
	{
		s.pitch = pitch;
	}

	/// <summary>
	/// Starts clip from its beginning on the next music source and stops the previous one. Any
	/// clip that is not a level track ends the level playlist.
	/// </summary>
	public void ChangeMusic(AudioClip clip)
	{
		music.music[music.index].Stop();
		music.index = (music.index + 1) % music.music.Length;
		AudioSource m = music.music[music.index];
		m.clip = clip;
		m.loop = true;
		m.Play();
		if (System.Array.IndexOf(music_tracks.music_game, clip) < 0)
			levelNowPlayingTrack = -1;
	}

	/// <summary>
	/// Loops clip on the ambience source; null means silence.
	/// </summary>
	public void ChangeAmbience(AudioClip clip)
	{
		ambience.Stop();
		ambience.clip = clip;
		ambience.loop = true;
		if (clip != null)
			ambience.Play();
	}

	/// <summary>
	/// Ambience of the level's location (s_Player.location): the indoor ones (2 house, 7 UFO,
	/// 10 space station, 11 chateau) are quiet, the others have the day ambience.
	/// </summary>
	public AudioClip GetLocationAmbience()
	{
		switch (s_Player.location)
		{
			case 2: case 7: case 10: case 11:
				return null;
		}
		return ambiences_clips.ambience_day;
	}

	// the effect sources and the ambience, which follow the sfx volume
	List<AudioSource> SoundSources()
	{
		List<AudioSource> l = new List<AudioSource>();
		foreach (FieldInfo f in typeof(Sfx).GetFields())
			l.Add((AudioSource)f.GetValue(sfx));
		l.Add(ambience);
		return l;
	}

	public void UpdateVolume()
	{
		foreach (AudioSource m in music.music)
			m.volume = s_Player.music;
		foreach (AudioSource s in SoundSources())
			s.volume = s_Player.sfx;
	}

	/// <summary>
	/// Pauses (true) or resumes (false) every source at the point where it stands.
	/// </summary>
	public void Pause(bool pause)
	{
		List<AudioSource> all = SoundSources();
		all.AddRange(music.music);
		foreach (AudioSource s in all)
		{
			if (pause) s.Pause();
			else s.UnPause();
		}
	}
}
