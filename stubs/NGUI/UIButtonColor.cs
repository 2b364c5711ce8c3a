// Stand-in for NGUI's UIButtonColor: the library can't be had here; it colours its target widget when hovered or pressed.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = new Color(1f, 0.78f, 0.59f, 1f);

	protected Color mColor;
	protected bool mStarted;
	protected UIWidget mWidget;

	public Color defaultColor
	{
		get
		{
			Init();
			return mColor;
		}
	}

	protected void Init()
	{
		if (mStarted)
		{
			return;
		}
		mStarted = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget == null)
		{
			mWidget = tweenTarget.GetComponentInChildren<UIWidget>();
		}
		mColor = mWidget != null ? mWidget.color : Color.white;
	}

	/// <summary>
	/// The colour is applied at once here, whereas NGUI's UIButtonColor tweens it over its duration
	/// with TweenColor.
	/// </summary>
	protected void SetColor(Color c)
	{
		Init();
		if (mWidget != null)
		{
			mWidget.color = c;
		}
	}

	void Start()
	{
		Init();
	}

	protected virtual void OnDisable()
	{
		if (mStarted)
		{
			SetColor(mColor);
		}
	}

	public virtual void OnHover(bool isOver)
	{
		if (enabled)
		{
			SetColor(isOver ? hover : defaultColor);
		}
	}

	public virtual void OnPress(bool isPressed)
	{
		if (enabled)
		{
			SetColor(isPressed ? pressed : UICamera.IsHighlighted(gameObject) ? hover : defaultColor);
		}
	}
}
