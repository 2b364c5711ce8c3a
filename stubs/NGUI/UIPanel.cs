// Stand-in for NGUI's UIPanel: the library can't be had here; it keeps the alpha and clipping its widgets are drawn with.
using System.Globalization;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}

	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	bool mSortByDepth;

	public Clipping clipping = Clipping.None;
	public Vector4 clipRange = new Vector4(0f, 0f, 0f, 0f);
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	public bool depthPass;
	public bool widgetsAreStatic;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public bool sortByDepth
	{
		get { return mSortByDepth; }
		set { mSortByDepth = value; }
	}

	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			w.MarkAsChanged();
		}
	}

	internal override string Describe()
	{
		return mAlpha < 1f ? "alpha " + mAlpha.ToString("0.##", CultureInfo.InvariantCulture) : null;
	}
}
