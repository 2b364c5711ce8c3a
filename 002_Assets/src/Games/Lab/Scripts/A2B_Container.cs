using UnityEngine;

// A2B_Container:
// Container class for the combination to join its two child pivot points with its self
// so that it remains visually connected all the time.

class A2B_Container : DraggableItem 
{
	// Names of the point pegs in the scene
	private string point1PegName;
	private string point2PegName;
	
	private A2B_Point point1Peg;
	private A2B_Point point2Peg;
	
	public A2B_Container() {}
	
	// initFromXmlNode:
	// initialize from XML node
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		// Initialize peg names
		point1PegName = node.getAttribute("point_1");
		point2PegName = node.getAttribute("point_2");
		// The container is moved only through its pegs, never by clicking it.
		isClickable = false;
	}
	
	public override void postInit()
	{
		base.postInit();
		if(!string.IsNullOrEmpty(point1PegName))
		{
			// Find the point in the scene
			point1Peg = (A2B_Point) scene.getWidgetByPathSafe(makePathToWidget(point1PegName, parent));
		}
		
		if(!string.IsNullOrEmpty(point2PegName))
		{
			// Find the point in the scene
			point2Peg = (A2B_Point) scene.getWidgetByPathSafe(makePathToWidget(point2PegName, parent));
		}
		
		// Both point_1 and point_2 must name A2B_Point widgets, because each peg is linked to the
		// other here.
		point1Peg.sisterPeg = point2Peg;
		point2Peg.sisterPeg = point1Peg;
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		
		float dx = point1Peg.location.x - point2Peg.location.x;
		float dy = point1Peg.location.y - point2Peg.location.y;
			
		// Make sure the middle of the container is always between the two points
		this.location = (point1Peg.location + point2Peg.location) / 2;
		
		// Set rotations accordingly, midpoint for container and align other pivot points accomodatingly
		// to rotate with the container
		float angle = Mathf.Rad2Deg * (Mathf.Atan2(dy, dx)) + 180; // +180 so all tweener code doesn't conflict with rotation
		// The angle points from point 2 towards point 1, plus 180. For example, point 1 at (0,0)
		// and point 2 at (10,0) give atan2(0,-10) = 180, so 360.
		setRotation(angle);
		point1Peg.setRotation(angle);
		point2Peg.setRotation(angle);

		float dist = Mathf.Sqrt(dx*dx + dy*dy);
		
		
		// Make the container long enough to fit both points (UI Logic)
		size.x = dist - 40;
		
		size = size;
	}

	/// <summary>
	/// Builds a dotted path from the scene down to id. For example, "p1" under "arm" under the
	/// scene gives "arm.p1". The recursion stops at the widget whose id equals the scene id.
	/// </summary>
	public string makePathToWidget(string id, Widget widgetToSearch)
	{
		if(scene.id == widgetToSearch.id)
			return id;
		
		return makePathToWidget(widgetToSearch.id + "." + id, widgetToSearch.getParent());
		
	}
}
