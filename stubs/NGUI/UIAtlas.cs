// Stand-in for NGUI's UIAtlas: the library can't be had here; it lists its sprites, and a blank atlas knows any sprite name asked for, with a zero-size rect.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public float paddingLeft;
		public float paddingRight;
		public float paddingTop;
		public float paddingBottom;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	List<Sprite> mKnown = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		Sprite found = spriteList.Find(s => s.name == name);
		// NGUI always gives null for an unknown name.
		if (found != null || spriteList.Count > 0)
		{
			return found;
		}
		found = mKnown.Find(s => s.name == name);
		if (found == null)
		{
			found = new Sprite();
			found.name = name;
			found.outer = new Rect(0f, 0f, 0f, 0f);
			mKnown.Add(found);
		}
		return found;
	}

	public List<string> GetListOfSprites()
	{
		return spriteList.ConvertAll(s => s.name);
	}
}
