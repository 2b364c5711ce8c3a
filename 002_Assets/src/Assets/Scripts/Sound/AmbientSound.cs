/*
 * Runs up to four looping ambient channels on one shared object parented to the scene's "Sound
 * Manager". Each channel holds an active source and at most one fading source. Starting a
 * different clip on a busy channel moves the old source to the fading slot. update, given the
 * elapsed time, ramps active sources toward maxVol and fading ones toward zero. The constructor
 * must run before play, since play adds components to main.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbientSound:UnityEngine.Object
{
	public static AmbientSound instance;
	public static GameObject main;
	public AmbientSound()
	{
		main = new GameObject("Ambient Sources");
		GameObject soundManager = GameObject.Find("Sound Manager");
		main.transform.parent = soundManager.transform;
		DontDestroyOnLoad(main);
	}

	public static AudioSource[] ambientSources = new AudioSource[4];
	public static AudioSource[] fadingAmbientSources = new AudioSource[4];

	public static float maxVol = 1f;
	
	/// <summary>
	/// Destroys any older fader first, so a channel never has two; an empty channel is left
	/// untouched.
	/// </summary>
	public static void fadeOut(int channel)
	{
		if(ambientSources[channel] != null)
		{
			if(fadingAmbientSources[channel] != null)
			{
				DestroyObject(fadingAmbientSources[channel]);
			}
			fadingAmbientSources[channel] = ambientSources[channel];
			fadingAmbientSources[channel].volume = Mathf.Clamp(fadingAmbientSources[channel].volume, 0f, maxVol);
			ambientSources[channel] = null;
		}
	}
	/// <summary>
	/// True only if every name matches a clip on some active channel; an empty list returns true,
	/// and fading sources are not checked.
	/// </summary>
	public static bool areClipsPlaying(List<string> ambientTracks)
	{
		foreach(string clipName in ambientTracks)
		{
			bool clipFound = false;
			if(ambientSources != null)
			{
				foreach(AudioSource source in ambientSources)
				{
					if(source != null && source.clip != null && clipName == source.clip.name)
					{
						clipFound=true;
						break;
					}
				}
				if(!clipFound)
					return false;
			}
			else
				return false;
		}
		return true;
	}
	public static void play(AudioClip clip, int channel)
	{
		if(clip!=null)
		{
			if(ambientSources[channel] != null)
			{
				// The same clip name is already on this channel, so it keeps playing without
				// restarting.
				if(clip.name == ambientSources[channel].clip.name)
				{
					return;
				}
				else if(ambientSources[channel].isPlaying) //if the given channel is already playing a clip - fade it out and create a new channel.
				{
					fadeOut(channel);
					ambientSources[channel] = (AudioSource)main.AddComponent(typeof(AudioSource));;
					// Starts silent so update crossfades it in; an existing but stopped source
					// skips this branch and is reused at its current volume.
					ambientSources[channel].volume = 0f;
				}
			}
			else
			{
				ambientSources[channel] = (AudioSource)main.AddComponent(typeof(AudioSource));;
				// A fresh channel starts at full maxVol, with no fade-in.
				ambientSources[channel].volume = maxVol;
			}
			
			ambientSources[channel].clip = clip;
			ambientSources[channel].loop = true;
			ambientSources[channel].Play();
		}
	}
	
	public static void play(AudioClip clip)
	{
		// Takes the first empty slot; slots are emptied only by fadeOut or cutAll.
		for(int i = 0; i<4;i++)
		{
			if(ambientSources[i] == null)
			{
				play(clip, i);
				return;
			}
		}
		Debug.LogWarning("no unused ambient sound channel available. Replacing channel 0");
		play(clip, 0);
	}

	public static void update(float deltaTime)
	{
		if(myProfileManager.currentProfile != null)
		{
			if(!myProfileManager.currentProfile.volumeMute)
			{
				// For example, volumeMax 0.8 and volumeEffects 0.5 give maxVol 0.4.
				maxVol = myProfileManager.currentProfile.volumeMax * myProfileManager.currentProfile.volumeEffects;
			}
			else
				maxVol = 0;
			
		}
		else 
			maxVol = Constants.SYSTEM_VOLUME_MAX * Constants.SYSTEM_VOLUME_EFFECTS;
		for(int i=0; i<4;i++)
		{
			//bring volume up
			if(ambientSources[i] != null)
			{
				// The step is deltaTime × 0.5, about 0.0083 per frame at 60 fps.
				ambientSources[i].volume = GCTools.approachValue(ambientSources[i].volume, 1.0f * maxVol, deltaTime *0.5f);
			}
			
			//fade volume down
			if(fadingAmbientSources[i] != null)
			{
				fadingAmbientSources[i].volume = GCTools.approachValue(fadingAmbientSources[i].volume, 0f, deltaTime *0.5f);
				// The fader is destroyed and its slot freed once its volume reads exactly 0.
				if(fadingAmbientSources[i].volume == 0f)
				{
					DestroyObject(fadingAmbientSources[i]);
					fadingAmbientSources[i] = null;
				}
			}
		}
	}

	public static void stopAll()
	{
		for(int i = 0; i<4;i++)
		{
			stop(i);
		}
	}

	public static void cutAll()
	{
		for(int i = 0; i<4;i++)
		{
			// Cuts active sources with no fade, while existing faders go on fading in update.
			DestroyObject(ambientSources[i]);
			ambientSources[i] = null;
		}
	}

	public static void stop(int channel)
	{
		fadeOut(channel);
	}
	
	public static void stop(string id)
	{
		AudioClip clip = SoundsManager.requestAudioClip(id);
		if(clip!=null)
		{
			for(int i = 0; i<4;i++)
			{
				if(ambientSources[i] != null)
				{
					// Fades only the first channel whose clip name matches the resolved clip.
					if(ambientSources[i].clip.name == clip.name)
					{
						fadeOut(i);
						break;
					}
						
				}
			}
		}
	}

	public static void setAmbientVolume(int channel, float volume)
	{
		// update keeps moving this value back toward maxVol on later frames.
		if(ambientSources[channel] != null)
			ambientSources[channel].volume = volume;
	}

	internal static void pauseTracks()
	{
		// Only active sources are paused; faders keep playing and fading.
		for(int i=0;i<4;i++)
		{
			if(ambientSources[i] != null)
				ambientSources[i].Pause();
		}
	}

	internal static void resumeTracks()
	{
		for(int i=0;i<4;i++)
		{
			if(ambientSources[i] != null)
				ambientSources[i].Play();
		}
	}
}
