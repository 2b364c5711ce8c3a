/*
 * NGUI tweener that rotates only about Z, interpolating the angle in degrees between from and to
 * by the tween factor; for example, 0 to 90 at factor 0.5 gives 45.
 */
using UnityEngine;

/// <summary>
/// Tween the object's rotation.
/// </summary>

[AddComponentMenu("NGUI/Tween/RotationZ")]
public class TweenRotationZ : UITweener
{
	public float from;
	public float to;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		cachedTransform.localRotation = Quaternion.Euler(0f, 0f, from + (to - from) * factor);
	}

	/// <summary>
	/// Gets the tweener on go through UITweener.Begin and sets the angles. A non-positive duration
	/// applies the end angle at once and disables the component.
	/// </summary>
	static public TweenRotationZ Begin (GameObject go, float duration, float to, float from)
	{
		TweenRotationZ comp = UITweener.Begin<TweenRotationZ>(go, duration);
		comp.from = from;
		comp.to = to;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
