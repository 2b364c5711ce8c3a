// Stand-in for NGUI's UISpriteAnimation: the library can't be had here; it steps its sprite through the atlas sprites named with its prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField]
	protected int mFPS = 30;
	[SerializeField]
	protected string mPrefix = "";
	[SerializeField]
	protected bool mLoop = true;

	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	/// <summary>
	/// In NGUI, namePrefix and loop also have setters, and a new prefix rebuilds the sprite list;
	/// this stub only reads them.
	/// </summary>
	public string namePrefix
	{
		get { return mPrefix; }
	}

	public bool loop
	{
		get { return mLoop; }
	}

	void Start()
	{
		RebuildSpriteList();
	}

	void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			while (mActive && rate < mDelta)
			{
				mDelta -= rate;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = mLoop;
				}
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			foreach (string name in mSprite.atlas.GetListOfSprites())
			{
				if (string.IsNullOrEmpty(mPrefix) || name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(name);
				}
			}
			mSpriteNames.Sort();
		}
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			mSprite.MakePixelPerfect();
		}
	}
}
