/*
 * Orders widgets so every Target comes before every non-Target; within each group, widgets go by
 * ascending depth, and equal depths compare as 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WidgetDepthSorter : IComparer<Widget>
{
	public int Compare(Widget x,Widget y)
	{
		if(x is Target)
		{
			if(y is Target)
			{
				if(x.depth > y.depth)
				{
					return 1;
				}
				if(x.depth < y.depth)
				{
					return -1;
				}
				return 0;
			}
			else
			{
				return -1;
			}
		}
		else if(y is Target)
		{
			return 1;
		}
		if(x.depth > y.depth)
		{
			return 1;
		}
		if(x.depth < y.depth)
		{
			return -1;
		}
		return 0;
	}
}
