// Stand-in for NGUI's Localization: the library can't be had here; it answers from a loaded "key = value" language file, or with the key itself.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	static int mSearched = -1;

	public string startingLanguage = "English";

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			// Looks for an existing component at most once per frame and returns null when none is
			// found, whereas NGUI's Localization creates its own object in that case.
			if (mInstance == null && mSearched != Time.frameCount)
			{
				mSearched = Time.frameCount;
				mInstance = Object.FindObjectOfType(typeof(Localization)) as Localization;
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		set
		{
			if (mLanguage == value)
			{
				return;
			}
			TextAsset asset = null;
			if (!string.IsNullOrEmpty(value))
			{
				asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			}
			Load(asset);
			mLanguage = value;
			foreach (GameObject root in Host.Roots())
			{
				root.BroadcastMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mLanguage))
		{
			currentLanguage = startingLanguage;
		}
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	void Load(TextAsset asset)
	{
		mDictionary.Clear();
		if (asset == null)
		{
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0 && !line.TrimStart().StartsWith("//"))
			{
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}

	public static string Localize(string key)
	{
		return instance != null ? instance.Get(key) : key;
	}
}
