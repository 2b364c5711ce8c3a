// Stand-in for NGUI's UITexture: the library can't be had here; it keeps its texture and material.
using UnityEngine;

public class UITexture : UIWidget
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public Material material
	{
		get
		{
			if (mMat == null)
			{
				mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
				mMat.mainTexture = mTex;
			}
			return mMat;
		}
	}

	public Shader shader
	{
		set { }
	}

	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
		{
			transform.localScale = new Vector3(tex.width * uvRect.width, tex.height * uvRect.height, 1f);
		}
		base.MakePixelPerfect();
	}

	internal override string Describe()
	{
		Texture tex = mainTexture;
		return tex == null ? null : tex.name;
	}
}
