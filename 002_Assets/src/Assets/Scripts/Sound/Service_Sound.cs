/*
 * Plays effect clips through a growing pool of AudioSources on a persistent "Effect Sources"
 * object placed under "Sound Manager". play reuses the first source that isn't playing and adds a
 * new one only when all are busy. Volume is read from the current profile at play time. The
 * constructor creates the object sources are added to, so it must run before play; SoundsManager
 * requests the service on Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Service_Sound : Service
{
	private static GameObject main;
	private static List<AudioSource> sources = new List<AudioSource>();

	public Service_Sound()
	{
		main = new GameObject("Effect Sources");
		main.transform.parent = GameObject.Find("Sound Manager").transform;
		UnityEngine.Object.DontDestroyOnLoad(main);
	}

	public static AudioSource play(string id, SoundType type)
	{
		return play(SoundsManager.requestAudioClip(id), type);
	}

	public static AudioSource play(AudioClip clip, SoundType type)
	{
		return play(clip, type, false);
	}

	public static AudioSource play(AudioClip clip, SoundType type, bool loop)
	{
		if (clip == null)
		{
			return null;
		}
		// A looping source stays playing, so it is never reused until stopped.
		AudioSource source = sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = main.AddComponent<AudioSource>();
			sources.Add(source);
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = effectsVolume();
		source.Play();
		return source;
	}

	public static void stop(AudioSource source)
	{
		// Stopping marks the source as not playing, so the next play can reuse it.
		source.Stop();
	}

	public static void stop(AudioClip clip)
	{
		foreach (AudioSource source in sources)
		{
			// Stops every pooled source holding this clip, so repeated plays of one clip all stop.
			if (source.clip == clip)
			{
				source.Stop();
			}
		}
	}

	public static void stop(string id)
	{
		stop(SoundsManager.requestAudioClip(id));
	}

	public static bool isPlaying(AudioClip clip)
	{
		return sources.Exists(s => s.clip == clip && s.isPlaying);
	}

	private static float effectsVolume()
	{
		if (myProfileManager.currentProfile == null)
		{
			// Before any profile is loaded, volume comes from the constants.
			return Constants.SYSTEM_VOLUME_MAX * Constants.SYSTEM_VOLUME_EFFECTS;
		}
		if (myProfileManager.currentProfile.volumeMute)
		{
			return 0f;
		}
		return myProfileManager.currentProfile.volumeMax * myProfileManager.currentProfile.volumeEffects;
	}
}
