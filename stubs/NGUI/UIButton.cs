// Stand-in for NGUI's UIButton: the library can't be had here; a coloured button that its collider switches on and off.
using UnityEngine;

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col != null && col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value);
			}
		}
	}

	void OnEnable()
	{
		if (!isEnabled)
		{
			UpdateColor(false);
		}
	}

	public void UpdateColor(bool shouldBeEnabled)
	{
		SetColor(shouldBeEnabled ? defaultColor : disabledColor);
	}

	public override void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			base.OnHover(isOver);
		}
	}

	public override void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
		}
	}
}
