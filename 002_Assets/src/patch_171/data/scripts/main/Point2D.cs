using System;
using UnityEngine;

public class Point2D
{
	public float x;
	public float y;

	public Point2D()
	{
	}

	public Point2D(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public Point2D(string csv)
	{
		copyFrom(GCTools.csvToPoint(csv));
	}

	public Point2D copy()
	{
		return new Point2D(x, y);
	}

	public void copyFrom(Point2D other)
	{
		x = other.x;
		y = other.y;
	}

	public Point2D flipY()
	{
		return new Point2D(x, -y);
	}

	public bool isZero()
	{
		return x == 0f && y == 0f;
	}

	public float getSquaredDistanceTo(Point2D other)
	{
		return (other.x - x) * (other.x - x) + (other.y - y) * (other.y - y);
	}

	public float getDistanceTo(Point2D other)
	{
		return (float)Math.Sqrt(getSquaredDistanceTo(other));
	}

	public bool isWithinRect(Rect rect)
	{
		return x >= rect.xMin && x <= rect.xMax && y >= rect.yMin && y <= rect.yMax;
	}

	public override string ToString()
	{
		return x + "," + y;
	}
}
