// Stand-in for NGUI's UISlider: the library can't be had here; its value stretches its foreground and is reported to its receiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
	}

	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	[SerializeField]
	float mValue = 1f;
	Vector3 mFullSize;
	bool mInit;

	public float sliderValue
	{
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue)
			{
				return;
			}
			mValue = v;
			UpdateForeground();
			if (onValueChange != null)
			{
				onValueChange(mValue);
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void UpdateForeground()
	{
		if (foreground == null)
		{
			return;
		}
		if (!mInit)
		{
			mInit = true;
			mFullSize = foreground.localScale;
		}
		Vector3 scale = mFullSize;
		if (direction == Direction.Horizontal)
		{
			scale.x *= mValue;
		}
		else
		{
			scale.y *= mValue;
		}
		foreground.localScale = scale;
	}

	internal override string Describe()
	{
		return mValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
	}
}
