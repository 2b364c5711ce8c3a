/*
 * Moves a marker along a path over sibling TrailPoint widgets. StartLine anchors it and spawns the
 * trail prefab, and SetLineTarget links the current point to the next one. localUpdate glides
 * along that segment and then makes the target current. After each arrival checkWin compares every
 * point's connections with its required links, and the winning script runs if all of them match.
 */
using System;
using UnityEngine;

public class Trail :  GhostGameWidget
{	
	private GameObject  trailPrefab;
	private string      prefabName;
	
	public  bool        inMotion = false;
	public  bool        dragging = false;
	private string      script;
	/// <summary>
	/// Fraction of the current segment already covered, from 0 at currentLine to 1 at targetLine.
	/// </summary>
	private float       positionOnLine = 0f;
	private TrailPoint  targetLine;
	public  TrailPoint  currentLine;
	private float       maxSpeed = 2f;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		// save prefab
		prefabName = node.getAttribute("prefab");
		
		// save win script
		script = node.getAttribute("winning_script");
	}
	
	public override void postInit()
	{
		// base.postInit
		base.postInit();
	}
	
	public override void localUpdate(float deltaTime)
	{
        if (trailPrefab != null)
        {
			trailPrefab.SetActive(ActiveEnabled && visible);
        }
		// Movement needs the prefab, so if StartLine failed to load it the marker never leaves its
		// starting point.
		if (targetLine != null && trailPrefab != null && ActiveEnabled && visible)
		{
            if (!GCTools.approachValue(ref positionOnLine, 1f, deltaTime * maxSpeed))
            {
                inMotion = true;
                // This is linear interpolation: at 0.25 from (0,0) toward (100,40) the location is
                // (25,10).
                location = (targetLine.location - currentLine.location) * positionOnLine + currentLine.location;
            }
            else
            {
				location = targetLine.location;
                inMotion = false;
                // The point just reached becomes the start of the next segment, and positionOnLine
                // restarts at 0.
                currentLine = targetLine;
                targetLine = null;
                positionOnLine = 0f;
				if (checkWin() == true)
				{
					// We have won, execute script
					if (string.IsNullOrEmpty(this.script) != true)
					{
						// This will effect progression
						Service_Scripting ss = Service.get<Service_Scripting>();
						ss.runScript(script);
					}
				}
            }
		}
		
		base.localUpdate(deltaTime);
	}
	
	public void SetLineTarget(TrailPoint target)
	{
		targetLine = target;
		targetLine.visited = true;
		// Links are stored on both points so isCorrect sees the segment from either end;
		// currentLine must already be set by StartLine.
		currentLine.connectedLinks.Add(targetLine);
		targetLine.connectedLinks.Add(currentLine);
	}
	
	public void resetLine()
	{
		foreach(Widget w in parent.getChildren())
		{
			if (w is TrailPoint)
			{
				TrailPoint _w = (TrailPoint)w;
				_w.visited = false;
				_w.open = true;
				_w.connectedLinks.Clear();
			}
		}
		
		// This leaves currentLine null and dragging unchanged, so callers follow it with
		// StartLine.
		positionOnLine = 0f;
		currentLine = null;
		targetLine = null;
		GameObject.Destroy(trailPrefab);
	}
	
	public void StartLine(TrailPoint startingPoint)
	{
		currentLine = startingPoint;


		// Check to see if they even gave us a prefab
		UnityEngine.Object potentialPrefabTest = myBundleManager.loadPrefabFromAssetBundle(prefabName);

		// check to see if the value is null
		if (potentialPrefabTest != null)
		{
			// Now, store it in our prefab
			trailPrefab = (GameObject)GameObject.Instantiate(potentialPrefabTest);

			// Set the values to zero, position and scale
			trailPrefab.transform.position = transform.position;
			trailPrefab.transform.parent = transform;
		}
		else
		{
			// Warn the user
			Debug.LogWarning("(Trail) WARNING: The Prefab You wish to instantiate  \"" + prefabName + "\" doesn't exist!  Please check your spelling and Prefab name.");
		}

		// We are dragging due to starting a line
		dragging = true;
		
		location = currentLine.location;
	}
	
	public bool checkWin()
	{
		// Every sibling TrailPoint must be correct; with none present the check passes.
		foreach (Widget w in parent.getChildren())
		{
			if ((w is TrailPoint) && (((TrailPoint)w).isCorrect() == false))
			{
				return false;
			}
		}
		return true;
	}
}
