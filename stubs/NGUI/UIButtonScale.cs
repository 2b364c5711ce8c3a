// Stand-in for NGUI's UIButtonScale: the library can't be had here; it scales its target when hovered or pressed.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted;

	void Init()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null)
			{
				tweenTarget = transform;
			}
			mScale = tweenTarget.localScale;
		}
	}

	void Start()
	{
		Init();
	}

	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenScale tween = tweenTarget.GetComponent<TweenScale>();
			if (tween != null)
			{
				tween.scale = mScale;
				tween.enabled = false;
			}
		}
	}

	void Scale(Vector3 factor)
	{
		Init();
		TweenScale tween = TweenScale.Begin(tweenTarget.gameObject, duration, Vector3.Scale(mScale, factor));
		tween.method = UITweener.Method.EaseInOut;
	}

	void OnPress(bool isPressed)
	{
		if (enabled)
		{
			Scale(isPressed ? pressed : UICamera.IsHighlighted(gameObject) ? hover : Vector3.one);
		}
	}

	void OnHover(bool isOver)
	{
		if (enabled)
		{
			Scale(isOver ? hover : Vector3.one);
		}
	}
}
