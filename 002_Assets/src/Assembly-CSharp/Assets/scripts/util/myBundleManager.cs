/*
 * Static front for a Service_BundleLoader that is fetched once, when the class is first used; most
 * members only forward to it. The asset loaders first turn a path into a folder with
 * GetFileAndBundle. They then ask the service for the asset and fall back to Resources.Load,
 * trying names with and without a "data/" prefix. The newLoadStarted flag and the sceneBundles
 * list are static state shared by every caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class myBundleManager
{
	private static bool m_newLoadStarted = false;

	private static List<string> sceneBundles = new List<string>();

	/// <summary>
	/// Every forwarding member calls this directly; only the newLoadStarted setter checks it for
	/// null.
	/// </summary>
	private static Service_BundleLoader bundles = Service.get<Service_BundleLoader>();

	public static bool newLoadStarted
	{
		get
		{
			return m_newLoadStarted;
		}
		set
		{
			// The flag is stored first; a new load starts only when true is assigned and the
			// service exists, so assigning false just clears the flag.
			m_newLoadStarted = value;
			if (bundles != null)
			{
				if (value)
				{
					bundles.StartNewLoad();
				}
			}
		}
	}
	
	public static void InitializeBundles()
	{
		bundles.enumerateBundles();
	}
	
	public static void initStartupBundles(string text)
	{
		bundles.InitStartupBundles(text);
	}
	
	public static void ParseXML()
	{
		bundles.ParseXML();
	}
	
	public static bool IsInitialized
	{
		get
		{
			return bundles.IsInitialized;
		}
	}
	
	public static bool IsDoneLoading()
	{
		return bundles.IsDoneLoading();
	}
	
	public static bool IsDoneLoading(string file)
	{
        return true;
	}
	
	public static bool IsStartupDoneLoading()
	{
		return bundles.IsStartupDoneLoading();
	}
	
	public static bool IsDoneLoadingScenes()
	{
		return bundles.IsDoneLoadingScenes();
	}
	
	public static bool IsDoneLoadingScenes(bool checkInstance)
	{
		// Both checks must pass: the bundles in sceneBundles must be done, and with checkInstance
		// true the service's own scene check must also pass.
		if (!bundles.IsDoneLoading(sceneBundles))
		{
			return false;
		}
		if (checkInstance && !bundles.IsDoneLoadingScenes())
		{
			return false;
		}
		return true;
	}
	
	public static bool IsSceneCached()
	{
		return bundles.IsSceneCached();
	}
	
	public static float Progress
	{
		get
		{
			return bundles.Progress;
		}
	}
	
	public static float StartupProgress
	{
		get
		{
			return bundles.StartupBundlesProgress;
		}
	}
	
	public static float CurrentProgress
	{
		get
		{
			return bundles.CurrentBundlesProgress;
		}
	}

	/// <summary>
	/// file is always the path unchanged. folder is the current game's scene name plus "/", or,
	/// with no current game, the path cut before its last "/", e.g. "xml/ui/menu" gives "xml/ui".
	/// With no current game the path needs a "/", since LastIndexOf gives -1 and Substring then
	/// throws.
	/// </summary>
	private static void GetFileAndBundle(string path, out string file, out string folder)
	{
		if (Game.current != null)
		{
			folder = Game.current.SceneName + "/";
		}
		else
		{
			folder = path.Substring(0, path.LastIndexOf("/"));
		}
		file = path;
	}
	
	public static void TransitionToSceneBundles(string filename)
	{
		TransitionToSceneBundles(filename, string.Empty);
	}
	
	public static void TransitionToSceneBundles(string filename, string sceneOverride)
	{
	}
	
	public static void loadAssetBundle(string filename)
	{
		bundles.LoadAssetBundle(filename);
	}
	
	public static void backgroundLoadAssetBundle(string filename)
	{
		bundles.BackgroundLoadAssetBundle(filename);
	}
	
	public static void queueBackgroundLoadAssetBundle(string filename, int priority)
	{
		bundles.QueueBackgroundLoadAssetBundle(filename, priority);
	}
	
	public static void unloadUnusedAssets()
	{
	}

	public static Texture2D loadTextureFromAssetBundle(string filename)
	{
		string file = string.Empty;
		string folder = string.Empty;
		GetFileAndBundle(filename, out file, out folder);
		return loadTextureFromAssetBundle(file, folder);
	}
	
	/// <summary>
	/// Tries the bundle service, then Resources with every "data/" removed, then Resources with the
	/// name as given; e.g. "data/ui/icon" is tried as "ui/icon" and then as "data/ui/icon".
	/// </summary>
	public static Texture2D loadTextureFromAssetBundle(string filename, string bundle)
	{
		Texture2D tex = bundles.requestTexture(filename, bundle);
		if (tex == null)
		{
			tex = Resources.Load(filename.Replace("data/", string.Empty), typeof(Texture2D)) as Texture2D;
			if (tex == null)
			{
				return Resources.Load(filename, typeof(Texture2D)) as Texture2D;
			}
		}
		return tex;
	}
	
	public static AudioClip loadAudioFromAssetBundle(string filename)
	{
		string file = string.Empty;
		string folder = string.Empty;
		GetFileAndBundle(filename, out file, out folder);
		return loadAudioFromAssetBundle(file, folder);
	}
	
	/// <summary>
	/// Looks only in Resources under the given name; a miss is logged as an error and gives null.
	/// </summary>
	public static AudioClip loadAudioFromAssetBundle(string filename, string bundle)
	{
		AudioClip clip = null;
		clip = Resources.Load(filename, typeof(AudioClip)) as AudioClip;
		if (clip != null)
		{
			return clip;
		}
		Debug.LogError("can't find audio clip '" + filename + "' in bundles or resources. Please check your naming.");
		return null;
	}

	public static TextAsset loadXmlFromAssetBundle(string filename)
	{
		string file = string.Empty;
		string folder = string.Empty;
		GetFileAndBundle(filename, out file, out folder);
		return loadXmlFromAssetBundle(file, folder);
	}
	
	/// <summary>
	/// A bundle hit is returned as a new copy made by Instantiate; a Resources hit is returned as
	/// loaded.
	/// </summary>
	public static TextAsset loadXmlFromAssetBundle(string filename, string bundle)
	{
		TextAsset txt = bundles.requestXml(filename, bundle);
		if (txt == null)
		{
			return Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		}
		return UnityEngine.Object.Instantiate(txt) as TextAsset;
	}
	
	/// <summary>
	/// Searches only Resources, first with a "data/" prefix and then under the bare name.
	/// </summary>
	public static GameObject loadPrefabFromAssetBundle(string filename)
	{
		GameObject obj = Resources.Load("data/" + filename, typeof(GameObject)) as GameObject;
		if (obj != null)
		{
			return obj;
		}
		return Resources.Load(filename) as GameObject;
	}
	
	public static GameObject loadPrefabFromAssetBundle(string filename, string bundle)
	{
		return loadPrefabFromAssetBundle(filename, bundle, typeof(GameObject)) as GameObject;
	}
	
	/// <summary>
	/// Order: bundle by name, bundle with "data/", Resources with "data/" of any type, then
	/// Resources by name filtered by type. A bundle hit is kept only if its runtime type equals
	/// type exactly, so a subclass gives null.
	/// </summary>
	public static UnityEngine.Object loadPrefabFromAssetBundle(string filename, string bundle, Type type)
	{
		UnityEngine.Object go = bundles.requestPrefab(filename, bundle);
		if (go == null)
		{
			go = bundles.requestPrefab("data/" + filename, bundle);
		}
		if (go == null)
		{
			go = Resources.Load("data/" + filename);
			if (go != null)
			{
				return go;
			}
			return Resources.Load(filename, type);
		}
		else
		{
			if (go != null && go.GetType() == type)
			{
				return go;
			}
			return null;
		}
	}
	
	public static void LogAllCachedBundles()
	{
		bundles.LogAllCachedBundles();
	}
	
	/// <summary>
	/// myBundleManager is not a MonoBehaviour, so Unity never calls this; the service advances only
	/// when a caller invokes it.
	/// </summary>
	public static void Update()
	{
		bundles.Update();
	}
}
