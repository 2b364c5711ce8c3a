// Stand-in for NGUI's SpringPanel: the library can't be had here; it springs a clipped panel toward a position, shifting its clip range so the view scrolls.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	void Update()
	{
		if (mPanel == null)
		{
			mPanel = GetComponent<UIPanel>();
		}
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Host.Step);
		bool arrived = (after - target).magnitude < 0.01f;
		if (arrived)
		{
			after = target;
		}
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector4 cr = mPanel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			mPanel.clipRange = cr;
		}
		if (arrived)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
