// Stand-in for NGUI's TweenAlpha: the library can't be had here; it fades the panel or widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;

	void Find()
	{
		if (mPanel == null && mWidget == null)
		{
			mPanel = GetComponent<UIPanel>();
			if (mPanel == null)
			{
				mWidget = GetComponentInChildren<UIWidget>();
			}
		}
	}

	public float alpha
	{
		get
		{
			Find();
			return mPanel != null ? mPanel.alpha : mWidget != null ? mWidget.alpha : 0f;
		}
		set
		{
			Find();
			if (mPanel != null)
			{
				mPanel.alpha = value;
			}
			else if (mWidget != null)
			{
				mWidget.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
