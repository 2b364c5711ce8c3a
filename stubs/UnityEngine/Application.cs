// Stand-in for Unity's UnityEngine.Application: a standalone player with no web page around it.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor = false;
		public static bool isPlaying = true;
		public static string absoluteURL = "";
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static string persistentDataPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Pendulum");

		public static void LoadLevel(string name)
		{
			Host.LoadLevel(name);
		}

		/// <summary>
		/// This only logs the address, while Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			isPlaying = false;
		}
	}
}
