/*
 * Serializable pairing of a move direction with the control point it reaches.
 */
using UnityEngine;

[System.Serializable]
public class RatMazeTargetControlPoint
{
	public RatMazeDirection Direction;
	public RatMazeControlPoint ControlPoint;
}
