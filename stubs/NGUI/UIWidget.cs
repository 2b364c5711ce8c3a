// Stand-in for NGUI's UIWidget: the library can't be had here; it keeps what the code sets, and its transform's scale is its size in pixels.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mDepth;
	[SerializeField]
	protected Material mMat;
	[SerializeField]
	protected Texture mTex;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			color = c;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mMat != null && mMat.mainTexture != null ? mMat.mainTexture : mTex; }
		set
		{
			mTex = value;
			if (mMat != null)
			{
				mMat.mainTexture = value;
			}
		}
	}

	public virtual Vector2 relativeSize
	{
		get { return new Vector2(1f, 1f); }
	}

	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2(-(p % 3) * 0.5f, (p / 3) * 0.5f);
		}
	}

	public Vector3[] localCorners
	{
		get
		{
			Vector2 size = relativeSize;
			Vector2 offset = pivotOffset;
			float x0 = offset.x * size.x;
			float y1 = offset.y * size.y;
			float x1 = x0 + size.x;
			float y0 = y1 - size.y;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		transform.localPosition = pos;
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
	}

	/// <summary>
	/// Update is empty here, while NGUI's UIWidget finds its panel and tracks its changes in it.
	/// </summary>
	public void Update()
	{
	}
}
