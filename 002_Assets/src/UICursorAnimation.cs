/*
 * Steps UISpriteAnimation frames and, when a non-looping sequence passes its last frame, stops and
 * calls onAnimationComplete with namePrefix.
 */
using UnityEngine;

public class UICursorAnimation : UISpriteAnimation
{
	public delegate void SpriteAnimationEvent(string name);
	public SpriteAnimationEvent onAnimationComplete;

	void Update ()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			
			if (rate < mDelta)
			{ 
				// Keeping the excess time keeps the frame timing steady, e.g. rate 0.1 with mDelta
				// 0.13 leaves 0.03.
				mDelta = (rate > 0f) ? mDelta - rate : 0f; 				
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = loop;

					if (!loop && onAnimationComplete != null) onAnimationComplete(namePrefix);
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					mSprite.MakePixelPerfect();
				}
			}
		}
	}
}
