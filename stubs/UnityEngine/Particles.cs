// Stand-ins for Unity's particles (ParticleSystem and the legacy ParticleEmitter, EllipsoidParticleEmitter, ParticleRenderer, ParticleAnimator): they keep their playing state; nothing is drawn.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying;

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
			{
				p.isPlaying = true;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
			{
				p.isPlaying = false;
			}
		}

		internal override string Describe()
		{
			return isPlaying ? "playing" : null;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int emitted;

		/// <summary>
		/// Only counts calls in emitted; unlike Unity's legacy emitter, no particles are spawned.
		/// </summary>
		public void Emit()
		{
			emitted++;
		}
	}

	public sealed class EllipsoidParticleEmitter : ParticleEmitter
	{
	}

	public sealed class ParticleRenderer : Renderer
	{
	}

	public sealed class ParticleAnimator : Component
	{
		public bool autodestruct;
	}
}
