// Stand-in for Unity's UnityEngine.Time: each frame advances a fixed step.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// A writable field here; in Unity, time is read-only.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
	}
}
