/*
 * Caches asset-bundle textures by id. For each id, it records the scene that was current when
 * loadTexture was last called for it. uncacheScene forgets every id whose recorded scene is the
 * given one, compared by reference. Each load reassigns the scene, so a texture reused by a later
 * scene survives the earlier scene's cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureManager
{
	private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
	private static Dictionary<string, Scene> textureScenes = new Dictionary<string, Scene>();

	public static Texture2D loadTexture(string id)
	{
		Texture2D texture;
		if (!textures.TryGetValue(id, out texture))
		{
			texture = myBundleManager.loadTextureFromAssetBundle(id);
			textures.Add(id, texture);
		}
		textureScenes[id] = Game.current != null ? Game.current.currentScene : null;
		return texture;
	}

	public static void uncacheScene(Scene scene)
	{
		// IDs are gathered first, because removing entries while enumerating the dictionary would
		// throw.
		List<string> ids = new List<string>();
		foreach (KeyValuePair<string, Scene> entry in textureScenes)
		{
			if (ReferenceEquals(entry.Value, scene))
			{
				ids.Add(entry.Key);
			}
		}
		foreach (string id in ids)
		{
			textures.Remove(id);
			textureScenes.Remove(id);
		}
	}
}
