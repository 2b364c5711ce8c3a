// Stand-in for NGUI's UIAnchor: the library can't be had here; each frame it places its object at a side of its camera's view.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = new Vector2(0f, 0f);

	void Start()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		Update();
	}

	void Update()
	{
		if (uiCamera == null)
		{
			return;
		}
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
		Vector3 local = Quaternion.Inverse(uiCamera.transform.rotation) * (transform.position - uiCamera.transform.position);
		Vector3 world = uiCamera.ViewportToWorldPoint(new Vector3(x + relativeOffset.x, y + relativeOffset.y, local.z));
		float z = transform.localPosition.z;
		transform.position = world;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}
}
