// Stand-in for NGUI's UISprite: the library can't be had here; it keeps its atlas, sprite name, type and fill.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Filled = 3,
	}

	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;
	[SerializeField]
	Type mType = Type.Simple;
	[SerializeField]
	float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = GetAtlasSprite();
		if (sprite != null && (mType == Type.Simple || mType == Type.Filled) && sprite.outer.width > 0f && sprite.outer.height > 0f)
		{
			// Takes the outer rect as is, whereas NGUI's UISprite scales it by the atlas pixelSize
			// and rounds the result.
			transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1f);
		}
		base.MakePixelPerfect();
	}

	internal override string Describe()
	{
		return mSpriteName;
	}
}
