/*
 * Plays up to four looping music channels on one persistent GameObject and fades their volumes
 * over time. The constructor creates that object, and `play` and `playTracks` add AudioSource
 * components to it. Before starting new music, both methods move every current source into
 * `fadingSources`, where `update` lowers it to zero and then destroys it. `fadeStates` tells
 * `update` whether each live channel moves toward `maxVol` or toward zero. `update` must run every
 * frame with the frame's delta time. `crossFade` switches which of the layered tracks started by
 * `playTracks` can be heard.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MusicSound : UnityEngine.Object
{
    public static MusicSound instance;

    /// <summary>
    /// Holds every AudioSource this class creates, so all four channels share one object.
    /// </summary>
    public static GameObject main;

    /// <summary>
    /// Needs an object named "Sound Manager" in the scene, because `GameObject.Find` returns null
    /// otherwise and `.transform` then throws. It must run before `play` or `playTracks`, since
    /// both add components to `main`.
    /// </summary>
    public MusicSound()
    {
        main = new GameObject("Music Sources");
        GameObject managerObject = GameObject.Find("Sound Manager");
        main.transform.parent = managerObject.transform;
        UnityEngine.Object.DontDestroyOnLoad(main);
    }

    /// <summary>
    /// Indexed by channel 0 to 3; any other channel number throws IndexOutOfRangeException in every
    /// method that takes one.
    /// </summary>
    public static AudioSource[] musicSources = new AudioSource[4];
    /// <summary>
    /// Holds each channel's replaced source until `update` has faded it to zero and destroyed it.
    /// </summary>
    public static AudioSource[] fadingSources = new AudioSource[4];

    public static FadingState[] fadeStates = new FadingState[] {FadingState.NOTHING, FadingState.NOTHING, FadingState.NOTHING, FadingState.NOTHING};
    
    public enum FadingState
    {
        FADING_OUT,
        FADING_IN_TO_MAX,        
        NOTHING,
    };
    
    /// <summary>
    /// `playTracks` sets these to detect a repeat of the same set, and `play` clears them so the
    /// next `playTracks` call rebuilds.
    /// </summary>
    public static List<AudioClip> trackList = null;
    public static List<string> TrackNames = null;
    
    /// <summary>
    /// `update` recomputes this on every call; `play` uses it as the start volume when the channel
    /// was empty.
    /// </summary>
    public static float maxVol = 1;
    
    public static void fadeOut(int channel)
    {
        if (musicSources[channel] != null)
        {
            fadeStates[channel] = FadingState.FADING_OUT;
        }
    }

    /// <summary>
    /// Only one fading source fits per channel, so an older one still fading is destroyed at once
    /// to make room.
    /// </summary>
    public static void fadeOutToDestroy(int channel)
    {
        if (musicSources[channel] != null)
        {            
            if (fadingSources[channel] != null)
            {
                UnityEngine.Object.DestroyObject(fadingSources[channel]);
            }
            fadingSources[channel] = musicSources[channel];
            musicSources[channel] = null;    
            fadeStates[channel] = FadingState.NOTHING;
        }
    }
    
    public static void fadeIn(int channel)
    {
        if (musicSources[channel] != null)
        {
            fadeStates[channel] = FadingState.FADING_IN_TO_MAX;
        }
    }

    /// <summary>
    /// A volume above zero means the channel is already audible or fading in, so nothing changes.
    /// Otherwise every channel, the target included, is set to fade out, and `fadeIn` then
    /// overrides the target's state.
    /// </summary>
    public static void crossFade(int channel)
    {        
		if(musicSources[channel] == null)
			return;

		// if track already playing - pass
		if(musicSources[channel].volume > 0)
			return;
		
		// else fade out any other track and fade in new
		for(int i = 0; i < 4; i++)
			fadeOut(i);
			
        fadeIn(channel);
    }  
    
    public static void play(AudioClip clip, int channel)
    {
        if (clip != null)
        {
            if (musicSources[channel] != null)
            {
                // Only the clip name is compared, so a different clip object with the same name
                // does not restart playback.
                if (clip.name == musicSources[channel].clip.name)
                    return;
				
                trackList = null;								
                TrackNames = null;
				
                // Every channel is retired, not just the target, so one `play` call leaves a
                // single track.
                for(int i = 0; i < 4; i++)
                    fadeOutToDestroy(i);
                
                musicSources[channel] = ((AudioSource)main.AddComponent(typeof(AudioSource)));                        
                // The channel already had music, so the new source starts silent and fades in. An
                // empty channel instead starts at full `maxVol`.
                musicSources[channel].volume = 0;
            }
            else
            {
                trackList = null;
                TrackNames = null;
                
				for(int i = 0; i < 4; i++)
                    fadeOutToDestroy(i);

                musicSources[channel] = ((AudioSource)main.AddComponent(typeof(AudioSource)));
                musicSources[channel].volume = maxVol;                
            }
            
            // Keeping the state at fade-in makes the volume follow later changes to `maxVol`.
            fadeStates[channel] = FadingState.FADING_IN_TO_MAX;
            
            musicSources[channel].clip = clip;
            musicSources[channel].loop = true;
            musicSources[channel].Play();
        }
    }       
    
    public static void playTracks(List<AudioClip> allTracks, List<string> trackNames)
    {
        // More than four clips are ignored outright, because there are only four channels.
        if (allTracks != null && allTracks.Count>4)
        {
         	return;   
        }
        
        // Names are compared index by index, and null entries are skipped without being counted.
        // So `["A", null]` against `["A", null]` gives count 1 against Count 2, and the set is
        // rebuilt.
        if (trackList != null && trackList.Count == allTracks.Count)
        {
            int count = 0;
            for (int i = 0; i < trackList.Count; i++)
            {
                if (allTracks[i] == null)
                    continue;

                if (trackList[i] == null)
                    continue;

                if (trackList[i].name == allTracks[i].name)
                    count++;                
            }

            if (trackList.Count == count)
                return;
        }
        
        trackList = new List<AudioClip>(allTracks);
        
        for(int i = 0; i < 4; i++)
            fadeOutToDestroy(i);
        
        // Null clips take no channel, so `[null, B]` puts B on channel 0.
        int channel = 0;
        foreach (AudioClip clip in trackList)
        {
            if (clip != null)
            {                
                musicSources[channel] = (AudioSource)main.AddComponent(typeof(AudioSource));
                // All tracks start together at volume 0 so they stay in step, and later only their
                // volumes change.
                musicSources[channel].volume = 0;
                musicSources[channel].clip = clip;
                musicSources[channel].loop = true;
                musicSources[channel].Play();

                channel++;
            }
        }
        
        TrackNames = trackNames;        
        fadeIn(0);        
    }      
    
    /// <summary>
    /// This checks names only, not audio. An empty `tracks` list returns true whenever `TrackNames`
    /// has entries.
    /// </summary>
    public static bool areTracksPlaying(List<string> tracks)
    {
        if (TrackNames == null)
            return false;
        
        if (TrackNames.Count == 0)
            return false;
        
        foreach (string track in tracks)
        {
            if (!TrackNames.Contains(track))
                return false;
        }
        
        return true;
    }
    
    public static void update(float deltaTime)
    {
        if (myProfileManager.currentProfile != null)
        {
            if (!myProfileManager.currentProfile.volumeMute)
            {
                maxVol = myProfileManager.currentProfile.volumeMax * myProfileManager.currentProfile.volumeMusic;
            }
            else
            {
                // Mute drives `maxVol` to 0, so channels that are fading in fade down to silence.
                maxVol = 0;
            }
        }
        else
        {
            maxVol = Constants.SYSTEM_VOLUME_MAX * Constants.SYSTEM_VOLUME_MUSIC;
        }

        // While paused, `maxVol` is still refreshed, but every volume stays frozen.
        if (Game.current!=null && Game.current.gameIsPaused)
        {
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            if (musicSources[i] != null)
            {
                if (fadeStates[i] == FadingState.FADING_IN_TO_MAX)
                {
                    // The step is deltaTime * 0.5, for example 0.016 s gives 0.008 per frame.
                    musicSources[i].volume = GCTools.approachValue(musicSources[i].volume, 1 * maxVol, deltaTime * 0.5f);
                }
                else if (fadeStates[i] == FadingState.FADING_OUT)
                {
                    musicSources[i].volume = GCTools.approachValue(musicSources[i].volume, 0, deltaTime * 0.5f);
                }
            }
            
            // Retired sources fade regardless of `fadeStates` and are destroyed only once their
            // volume is exactly 0.
            if (fadingSources[i] != null)
            {
                fadingSources[i].volume = GCTools.approachValue(fadingSources[i].volume, 0, deltaTime * 0.5f);
                if (fadingSources[i].volume == 0)
                {
                    UnityEngine.Object.DestroyObject(fadingSources[i]);
                    fadingSources[i] = null;
                }
            }
        }
    }    
    
    public static void stopAll()
    {
        for (int i = 0; i < 4; i++)
            stop(i);
    }
    
    public static void cutAll()
    {
        for (int i = 0; i < 4; i++)
        {
            // Unlike `stopAll`, this removes sources at once with no fade, and it leaves
            // `fadingSources` for `update`.
            UnityEngine.Object.DestroyObject(musicSources[i]);
            musicSources[i] = null;
        }
    }
    
    /// <summary>
    /// The source keeps playing at volume 0 rather than being removed.
    /// </summary>
    public static void stop(int channel)
    {
        fadeOut(channel);
    }
    
    public static void setVolume(int channel, float volume)
    {
        if (musicSources[channel] != null)
        {
            // `update` keeps moving this volume afterwards if the channel is fading.
            musicSources[channel].volume = volume;
        }
    }

    /// <summary>
    /// A channel that is fading in but still at volume 0 does not count as playing.
    /// </summary>
    internal static bool isPlaying()
    {
        for (int i = 0; i < 4; i++)
            if (musicSources[i] != null && fadeStates[i] != FadingState.FADING_OUT && musicSources[i].volume > 0)
                return true;

        return false;
    }
}
