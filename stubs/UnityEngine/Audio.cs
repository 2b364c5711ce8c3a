// Stand-ins for Unity's audio (AudioClip, AudioSource, AudioListener): a source plays only a looping clip, as a clip here has no length; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		/// <summary>
		/// Kept as set here; Unity clamps volume to 0 to 1.
		/// </summary>
		public float volume = 1f;
		public bool loop;

		public bool isPlaying
		{
			get { return playing && clip != null && loop; }
		}

		public void Play()
		{
			playing = true;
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
