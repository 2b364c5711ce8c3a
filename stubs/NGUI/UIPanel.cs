// Stand-in for NGUI's UIPanel: the library can't be had here; it keeps the alpha and clipping its widgets are drawn with.
using System.Globalization;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField]
	float mAlpha = 1f;
	[SerializeField]
	bool mSortByDepth;

	public Vector4 clipRange = new Vector4(0f, 0f, 0f, 0f);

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

	internal override string Describe()
	{
		return mAlpha < 1f ? "alpha " + mAlpha.ToString("0.##", CultureInfo.InvariantCulture) : null;
	}
}
