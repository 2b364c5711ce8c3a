/*
 * On Awake, creates the music and ambient players and the effects service, ticks music and ambient
 * each frame, and caches audio clips by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
	private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	private void Awake()
	{
		MusicSound.instance = new MusicSound();
		AmbientSound.instance = new AmbientSound();
		Service.get<Service_Sound>();
	}

	private void Update()
	{
		MusicSound.update(Time.deltaTime);
		AmbientSound.update(Time.deltaTime);
	}

	public static AudioClip requestAudioClip(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		AudioClip clip;
		if (!clips.TryGetValue(id, out clip))
		{
			clip = myBundleManager.loadAudioFromAssetBundle(id);
			// Whatever the bundle load returns is cached, so each id is loaded from the bundle
			// only once.
			clips.Add(id, clip);
		}
		return clip;
	}
}
