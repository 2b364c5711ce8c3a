// Stand-in for Unity's UnityEngine.Random: the engine can't be had here.
namespace UnityEngine
{
	public static class Random
	{
		private const int Seed = 12345;
		/// <summary>
		/// The fixed seed gives the same sequence on every run, unlike Unity, which seeds itself
		/// differently at startup.
		/// </summary>
		private static System.Random generator = new System.Random(Seed);

		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + generator.Next(max - min);
			}
			if (min > max)
			{
				return min - generator.Next(min - max);
			}
			return min;
		}

		public static float Range(float min, float max)
		{
			float t = (float)(generator.Next(0x1000001) / (double)0x1000000);
			return min + (max - min) * t;
		}
	}
}
