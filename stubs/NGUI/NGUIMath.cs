// Stand-in for NGUI's NGUIMath: the library can't be had here; widget bounds come from each widget's pivot and its transform's scale.
using System;
using UnityEngine;

public static class NGUIMath
{
	static Bounds Enclose(Transform trans, Func<Vector3, Vector3> toSpace, Vector3 empty)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in w.localCorners)
			{
				Vector3 v = toSpace(w.transform.TransformPoint(corner));
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				any = true;
			}
		}
		if (!any)
		{
			return new Bounds(empty, Vector3.zero);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Enclose(trans, v => v, trans.position);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		return Enclose(child, v => root.InverseTransformPoint(v), Vector3.zero);
	}

	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float minRect, float maxRect, float minArea, float maxArea)
	{
		float excess = (maxRect - minRect) - (maxArea - minArea);
		if (excess > 0f)
		{
			minArea -= excess;
			maxArea += excess;
		}
		float offset = 0f;
		if (minRect < minArea)
		{
			offset += minArea - minRect;
		}
		if (maxRect > maxArea)
		{
			offset -= maxRect - maxArea;
		}
		return offset;
	}

	public static float SpringFactor(float strength, float deltaTime)
	{
		int ms = (int)Math.Round(Math.Min(deltaTime, 1f) * 1000f);
		return 1f - (float)Math.Pow(1f - Math.Min(0.001f * strength, 1f), ms);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return from + (to - from) * SpringFactor(strength, deltaTime);
	}
}
