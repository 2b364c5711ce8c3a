// Stand-in for NGUI's UITable: the library can't be had here; it lays its children out in a row sized to their widgets.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public Vector2 padding = new Vector2(0f, 0f);
	public bool hideInactive = true;
	public bool repositionNow;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform child in transform)
			{
				if (!hideInactive || child.gameObject.activeSelf)
				{
					list.Add(child);
				}
			}
			return list;
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> list = children;
		// Children always form a single row, since cols equals the child count; NGUI's UITable
		// wraps after its columns setting and can sort children.
		int cols = Math.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[list.Count];
		float[] widths = new float[cols];
		float[] heights = new float[Math.Max(rows, 1)];
		for (int i = 0; i < list.Count; i++)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			Vector3 scale = list[i].localScale;
			float w = bounds[i].size.x * scale.x;
			float h = bounds[i].size.y * scale.y;
			widths[i % cols] = Math.Max(widths[i % cols], w);
			heights[i / cols] = Math.Max(heights[i / cols], h);
		}
		for (int i = 0; i < list.Count; i++)
		{
			int col = i % cols;
			int row = i / cols;
			float x = padding.x;
			for (int c = 0; c < col; c++)
			{
				x += widths[c] + padding.x * 2f;
			}
			float y = padding.y;
			for (int r = 0; r < row; r++)
			{
				y += heights[r] + padding.y * 2f;
			}
			Vector3 scale = list[i].localScale;
			Vector3 pos = list[i].localPosition;
			pos.x = x - bounds[i].min.x * scale.x;
			pos.y = -y - bounds[i].max.y * scale.y;
			list[i].localPosition = pos;
		}
	}
}
