/*
 * Makes sure a persistent "Game Manager" and a "UIManager" exist at startup, creating each from
 * its prefab when a lookup by name finds none, and removes the loader object unless pauseInLoader
 * is set.
 */
using UnityEngine;


public class myBootLoader : MonoBehaviour
{
	public GameObject guiManagerPrefab;
	public GameObject GUIManager;
	public bool pauseInLoader;
	public static bool pauseInLoaderStatic;
	static myBootLoader()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		pauseInLoaderStatic = this.pauseInLoader;
		if (!this.pauseInLoader)
		{
			GameObject gameManager = GameObject.Find("Game Manager");
			if (gameManager == null)
			{
				GameObject obj = (GameObject)UnityEngine.Object.Instantiate(this.guiManagerPrefab);
				obj.name = "Game Manager";
				UnityEngine.Object.DontDestroyOnLoad(obj);
			}
			// Destroy takes effect at the end of the frame, so the UIManager check below still
			// runs.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		GameObject uiManager = GameObject.Find("UIManager");
		if (uiManager == null)
		{
			GameObject obj2 = (GameObject)UnityEngine.Object.Instantiate(this.GUIManager);
			obj2.name = "UIManager";
		}
	}
}
