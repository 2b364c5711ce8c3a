// Stand-in for Unity's UnityEngine.Resources and TextAsset: files under any folder named Resources in 001_Assets or 002_Assets; the prefabs that the host holds (assets); missing art is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, string> files;
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", ".csv" };

		public static string Root
		{
			get
			{
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				{
					for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
					{
						if (Directory.Exists(Path.Combine(dir.FullName, "002_Assets")))
						{
							return dir.FullName;
						}
					}
				}
				return Directory.GetCurrentDirectory();
			}
		}

		static Dictionary<string, string> Files()
		{
			if (files == null)
			{
				files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (string part in new[] { "001_Assets", "002_Assets" })
				{
					string top = Path.Combine(Root, part);
					if (!Directory.Exists(top))
					{
						continue;
					}
					foreach (string dir in Directory.GetDirectories(top, "Resources", SearchOption.AllDirectories))
					{
						foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
						{
							// Only text-like files are indexed, so images, audio and prefabs on
							// disk never load from here, unlike Unity.
							if (Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
							{
								string key = Path.ChangeExtension(Path.GetRelativePath(dir, file), null).Replace('\\', '/');
								files[key] = file;
							}
						}
					}
				}
			}
			return files;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file;
			Object asset;
			if (assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (Files().TryGetValue(path, out file) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
			{
				return null;
			}
			// Unlike Unity, which returns null for a missing asset, any other type gets a blank
			// object named after the last path segment.
			return Placeholder(Path.GetFileName(path), systemTypeInstance);
		}

		internal static Object Placeholder(string name, Type type)
		{
			Object blank;
			if (type == typeof(GameObject))
			{
				blank = new GameObject(name, true);
			}
			else if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				blank = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			}
			else if (type == typeof(Material))
			{
				blank = new Material(Shader.Find("Diffuse"));
			}
			else
			{
				blank = (Object)Activator.CreateInstance(type, true);
			}
			blank.name = name;
			return blank;
		}

		/// <summary>
		/// Does nothing here, while Unity frees assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public sealed class TextAsset : Object
	{
		public byte[] bytes;

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
		}
	}
}
