/*
 * A piecewise-linear curve over points kept sorted by x. getY interpolates between neighbours and
 * returns the end y values outside the range; an empty map gives 0.
 */
using System.Collections.Generic;

public class GraphMap
{
	private List<Point2D> points = new List<Point2D>();

	public void addPoint(Point2D point)
	{
		// A new point goes before the first point with larger x, so equal x values land after
		// existing ones. Adding x=2 to [1,3] gives [1,2,3].
		int index = points.FindIndex(p => p.x > point.x);
		if (index < 0)
		{
			points.Add(point);
		}
		else
		{
			points.Insert(index, point);
		}
	}

	public float getMaxX()
	{
		return points.Count == 0 ? 0f : points[points.Count - 1].x;
	}

	public float getY(float x)
	{
		if (points.Count == 0)
		{
			return 0f;
		}
		if (x <= points[0].x)
		{
			return points[0].y;
		}
		for (int i = 1; i < points.Count; i++)
		{
			Point2D next = points[i];
			if (x <= next.x)
			{
				Point2D previous = points[i - 1];
				// E.g. between (0,0) and (10,5), x=4 gives t=0.4 and y=2.
				float t = (x - previous.x) / (next.x - previous.x);
				return previous.y + (next.y - previous.y) * t;
			}
		}
		return points[points.Count - 1].y;
	}
}
