// Stand-in for NGUI's SpringPosition: the library can't be had here; it springs its object toward a target position and reports when it arrives.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished(SpringPosition spring);

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? Host.Step : Time.deltaTime;
		Vector3 current = worldSpace ? transform.position : transform.localPosition;
		Vector3 next = NGUIMath.SpringLerp(current, target, strength, delta);
		bool arrived = (next - target).magnitude < 0.001f;
		if (arrived)
		{
			next = target;
		}
		if (worldSpace)
		{
			transform.position = next;
		}
		else
		{
			transform.localPosition = next;
		}
		if (arrived)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished(this);
			}
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
