/*
 * One node of the trail puzzle: it reads its link list from XML and resolves the ids against
 * sibling widgets in postInit. On a click it tells the sibling Trail to start, extend or restart
 * the path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrailPoint : GhostGameWidget
{	
	private Trail			trail;
	public 	bool 			visited = false;
	public 	List<TrailPoint> links = new List<TrailPoint>();
	public 	List<TrailPoint> winningLinks = new List<TrailPoint>();
	public 	List<TrailPoint> connectedLinks = new List<TrailPoint>();
	private List<GCXmlNode> linkNodes = new List<GCXmlNode>();
	public	bool			open = true;

	
	public override void initFromXmlNode(GCXmlNode node)
	{
		// Enable basic clicking
		isClickable = true;
		
		// Parse Children First
		foreach(GCXmlNode link in node.getChildren())
		{
			if(link.name == "link")
			{
				linkNodes.Add(link);
			}
		}

		// base Init Usage
		base.initFromXmlNode(node);
	}
	
	public override void postInit()
	{
		// base postinit
		base.postInit();
		
		// Check Node
		TrailPoint tp;
		foreach(GCXmlNode link in linkNodes)
		{
			tp = parent.getChild(link.getAttribute("id")) as TrailPoint;
			if(tp != null)
			{
				links.Add(tp);
				// isRequired defaults to false, so only links marked required count toward a win;
				// ids with no TrailPoint sibling are skipped.
				if (GCTools.stringToBool(link.getAttribute("isRequired", "false")))
					winningLinks.Add(tp);
				tp = null;
			}
		}
		
		foreach(Widget w in parent.getChildren())
		{
			if(w is Trail)
			{
				trail = (Trail)w;
				break;
			}
		}
	}
	
	public bool isCorrect()
	{
		// Counts must match and each drawn link must be required: required {B,C} with drawn {C,B}
		// passes, while drawn {B} fails.
		if (connectedLinks.Count == winningLinks.Count)
			foreach (TrailPoint tp in connectedLinks)
				if (!winningLinks.Contains(tp))
					return false;
				else
					continue;
			else
				return false;
		return true;
	}
	
	public bool checkIsOpen()
	{
		if (!open)
			return false;
			
		// Once every link is used, the point stays closed until resetLine sets open again.
		if (connectedLinks.Count == links.Count)
		{
			open = false;
			return false;
		}
		return true;
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		if (!trail.dragging)
		{
			trail.StartLine(this);
		}
		else
		{
			// A click on a neighbour of the current point extends the path unless that segment
			// already exists; any other click restarts from here.
			if (links.Contains(trail.currentLine))
			{
				if (connectedLinks.Contains(trail.currentLine))
				{
					trail.resetLine();
					trail.StartLine(this);
				}
				else
					trail.SetLineTarget(this);
			}
			else
			{
				trail.resetLine();
				trail.StartLine(this);
			}
		}
		return base.mouseDown(mouseLoc);
	}
}
