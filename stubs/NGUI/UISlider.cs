// Stand-in for NGUI's UISlider: the library can't be had here; it keeps its value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField]
	float mValue = 1f;

	public float sliderValue
	{
		set { mValue = Mathf.Clamp01(value); }
	}

	internal override string Describe()
	{
		return mValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
	}
}
