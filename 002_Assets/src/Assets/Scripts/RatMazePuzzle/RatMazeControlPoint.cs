/*
 * Maze node that may act as a gate, with separate neighbour lists for the open and closed states.
 */
using UnityEngine;

public class RatMazeControlPoint : MonoBehaviour
{
	public bool IsGate = false;
	public bool IsGateOpen = false;
	public GameObject GateObject;
	public RatMazeTargetControlPoint[] openTargets;
	public RatMazeTargetControlPoint[] closedTargets;
	
	public void ToggleGate()
	{
		if(IsGate)
		{
			IsGateOpen = !IsGateOpen;
			
			if(GateObject != null)
			{
				TweenRotation tween = GateObject.GetComponent<TweenRotation>();
				tween.Toggle();	
			}
		}
	}
	
	/// <summary>
	/// Searches the list for the current gate state and returns the first entry with that
	/// direction, or null; non-gate points stay closed and use closedTargets.
	/// </summary>
	public RatMazeControlPoint GetControlPointForDirection(RatMazeDirection direction)
	{
		if(IsGateOpen)
		{
			foreach(RatMazeTargetControlPoint target in openTargets)
			{
				if(target.Direction == direction)
				{
					return target.ControlPoint;	
				}
			}
		}
		else
		{
			foreach(RatMazeTargetControlPoint target in closedTargets)
			{
				if(target.Direction == direction)
				{
					return target.ControlPoint;	
				}
			}
		}
		return null;
	}
}
