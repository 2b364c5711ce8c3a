// Stand-in for NGUI's SpringPosition: the library can't be had here; it springs its object toward a target position and stops there.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 next = NGUIMath.SpringLerp(transform.localPosition, target, strength, Time.deltaTime);
		bool arrived = (next - target).magnitude < 0.001f;
		if (arrived)
		{
			next = target;
		}
		transform.localPosition = next;
		if (arrived)
		{
			enabled = false;
		}
	}
}
