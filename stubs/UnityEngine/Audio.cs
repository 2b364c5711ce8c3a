// Stand-ins for Unity's audio (AudioClip, AudioSource, AudioListener): a source plays its clip for the clip's length; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}

		internal override string Describe()
		{
			return clip == null ? null : clip.name + (isPlaying ? " playing, volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : " stopped");
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
