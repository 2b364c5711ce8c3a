// Stand-in for NGUI's UISprite: the library can't be had here; it keeps its atlas, sprite name, type and fill.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;
	[SerializeField]
	Type mType = Type.Simple;
	[SerializeField]
	FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField]
	float mFillAmount = 1f;
	[SerializeField]
	bool mInvert;
	[SerializeField]
	bool mFillCenter = true;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			mAtlas = value;
			mChanged = true;
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			mSpriteName = value;
			mChanged = true;
		}
	}

	public Type type
	{
		get { return mType; }
		set
		{
			mType = value;
			mChanged = true;
		}
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set
		{
			mFillDirection = value;
			mChanged = true;
		}
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			mFillAmount = Mathf.Clamp01(value);
			mChanged = true;
		}
	}

	public bool invert
	{
		get { return mInvert; }
		set
		{
			mInvert = value;
			mChanged = true;
		}
	}

	public bool fillCenter
	{
		get { return mFillCenter; }
		set
		{
			mFillCenter = value;
			mChanged = true;
		}
	}

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	public override Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; }
		set { base.material = value; }
	}

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = GetAtlasSprite();
		if (sprite != null && (mType == Type.Simple || mType == Type.Filled) && sprite.outer.width > 0f && sprite.outer.height > 0f)
		{
			transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1f);
		}
		base.MakePixelPerfect();
	}

	internal override string Describe()
	{
		return mSpriteName;
	}
}
