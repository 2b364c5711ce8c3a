/*
 * Mutable two-dimensional float point. Arithmetic operators, flipY and copy return new instances,
 * while copyFrom changes this one in place and returns it. The string constructor parses "x,y"
 * through GCTools.csvToPoint, so missing or unparsable values become 0. isWithinRect includes the
 * rectangle's edges. The squared distance skips the square root for comparisons where only order
 * matters.
 */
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

	public Point2D copyFrom(Point2D other)
	{
		x = other.x;
		y = other.y;
		return this;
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

	public static Point2D operator +(Point2D a, Point2D b)
	{
		return new Point2D(a.x + b.x, a.y + b.y);
	}

	public static Point2D operator -(Point2D a, Point2D b)
	{
		return new Point2D(a.x - b.x, a.y - b.y);
	}

	public static Point2D operator *(Point2D a, float scale)
	{
		return new Point2D(a.x * scale, a.y * scale);
	}

	public static Point2D operator /(Point2D a, float divisor)
	{
		return new Point2D(a.x / divisor, a.y / divisor);
	}

	public override string ToString()
	{
		// Joins x and y with a comma, the same separator the string constructor reads.
		return x + "," + y;
	}
}
