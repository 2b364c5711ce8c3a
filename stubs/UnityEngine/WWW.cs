// Stand-ins for Unity's UnityEngine.WWW, WWWForm, AssetBundle and Caching: file:// URLs are read; there is no network, so any other request ends with an error, as offline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		public byte[] bytes = new byte[0];
		public string error;
		/// <summary>
		/// Requests finish inside the constructor, so isDone is already true, while Unity's WWW
		/// loads in the background.
		/// </summary>
		public bool isDone = true;
		public float progress = 1f;
		public ThreadPriority threadPriority = ThreadPriority.Normal;
		public AssetBundle assetBundle;

		public WWW(string url)
		{
			if (url.StartsWith("file://"))
			{
				try
				{
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
			else
			{
				error = "Could not resolve host: no network";
			}
		}

		/// <summary>
		/// The form's fields are ignored, unlike Unity, which sends them as a POST.
		/// </summary>
		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			if (www.error == null)
			{
				www.assetBundle = new AssetBundle();
			}
			return www;
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public void Dispose()
		{
		}
	}

	public sealed class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public sealed class AssetBundle : Object
	{
		public bool Contains(string name)
		{
			return Resources.Load(name, typeof(TextAsset)) != null;
		}

		public Object Load(string name, Type type)
		{
			return Resources.Load(name, type);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Caching
	{
		public static bool IsVersionCached(string url, int version)
		{
			// Always false here, while Unity reports whether that version is in its cache.
			return false;
		}
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie " + path);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName + "-" + Environment.UserName; }
		}
	}
}
