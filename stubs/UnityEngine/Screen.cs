// Stand-in for Unity's UnityEngine.Screen and Resolution: a fixed window the player's pointer moves over.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = width;
				r.height = height;
				return r;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}
}
