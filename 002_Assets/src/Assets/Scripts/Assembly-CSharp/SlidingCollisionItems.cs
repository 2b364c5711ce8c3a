using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One block of a sliding puzzle. XML flags make this type a wall, the exit pad, the restart button
/// or a movable crate. Walls, the exit and a won puzzle ignore input. Dragging runs through Unity's
/// OnMouse callbacks, not the base mouseDown and mouseUp, which are stubbed out below.
/// </summary>
public class SlidingCollisionItems : DraggableItem
{
	// Enum to hold my sliding directions of objects
	private enum SlideDir { BOTH, HORI, VERT }
	
	#region Public Members	
	// Sliding direction
	private SlideDir mySlidingDirection;
	
	// GC crap
	private bool isSpecial = false;     // Does this object have a script to run upon collision?
	private bool isWall = false;        // Is this a wall object?
	private bool isExit = false;        // Is this the exit to the puzzle?
	public bool isWon = false;          // Are we on the exit pad?
	private bool isRestartButton = false;   // is this the restart button?
	private bool isDragging = false;        // Are we being dragged?
	private bool someoneIsDragging = false; // Is this object hovering over a different object when we already have an object selected?
	private bool resettingPosition = false; // Are we resetting the position of our object?

    // Locations for the sprite positions
    private Camera angledCamera = null;

    // Crate Crap
    private Vector3 newPos;     // My new mouse position
    private Vector3 oldPos;     // My old mouse position
	private Vector3 origPos;    // My original position
    private Quaternion origRot; // My original rotations

    // Unknowns
    private Vector3 offset;     // The offset for the object
    private float meshRotation; // Unknown
    private string script;      // The script when I'm a PC

    // Prefab Meshes
    private GameObject temporaryCube;    // This temporary object will house the prefab so we can override the size, etc.
    private GameObject potentialPrefab;  // Our potential prefab (as a GameObject).
	
	#endregion
	
	#region Private Members

	// Constants
	private float pixelRayOffset = 2f;  // A one pixel offset for our Raycasting
	/// <summary>
	/// Pixels added to the projected edge height, in the vertical clamp only. Raising it makes
	/// vertical blocks stop earlier at both the top and the bottom wall.
	/// </summary>
	private float angleOffset = 18f;    // Offset for our angle.  We don't know why, but this appears to work

	// WallHits
	private float leftWallLoc = -10000f;   // Left most X Cord
	/// <summary>
	/// All four start at -10000, the same value the wall getters return when no ray hits, so -10000
	/// means no wall was found.
	/// </summary>
	private float rightWallLoc = -10000f;  // Right most X cord
	private float topWallLoc = -10000f;    // Bottom most Y Cord
	private float bottomWallLoc = -10000f;   // Top most Y cord
	
	// Layer Information
	private int layerNum = 27;  // Default layer
	
	// Exclusivity Service
	private Service_Exclusivity exclusive = Service.get<Service_Exclusivity>();  // Exclusivity Handler
	
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// The placeholder cube exists before initFromXmlNode runs. It is swapped for the prefab
	/// instance when a prefab is named; otherwise postInit destroys it.
	/// </summary>
	private void Awake()
	{
		// Create a cube to start us off
		temporaryCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		
		// The the renderer for our object
		createRenderer();
	}
	
	#endregion
	
	#region Overridden Methods
	
	/// <summary>
	/// dragEnable is cleared so the base class never drags the object. Movement comes from
	/// OnMouseDrag and FixedUpdate here.
	/// </summary>
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);

		// Get our data from the node
		isSpecial = GCTools.stringToBool(node.getAttribute("is_special"));
		isWall = GCTools.stringToBool(node.getAttribute("is_wall"));
		isExit = GCTools.stringToBool(node.getAttribute("is_exit"));
		isRestartButton = GCTools.stringToBool(node.getAttribute("is_restart"));
		setSlideDirection(node.getAttribute("direction"));
		script = node.getAttribute("script");
		
		// Turn off dragging in case we are a physGameObject
		dragEnable = false;
		
		// First, check to see if this attribute is NOT blank
		if (node.getAttribute("prefab") != "" && node.getAttribute("prefab") != null)
		{
			// Now, check to see if it exists
			UnityEngine.Object potentialPrefabTest = myBundleManager.loadPrefabFromAssetBundle(node.getAttribute("prefab"));
			
			// See if it exists or not
			if (potentialPrefabTest != null)
			{
				// It exists, save it locally to a var
				potentialPrefab = (GameObject)GameObject.Instantiate(potentialPrefabTest);
			}
			else
			{
				// Warn the user
				Debug.LogWarning("(SlidingCollisionItems) WARNING: The Prefab You wish to instantiate  \"" + node.getAttribute("prefab") + "\" doesn't exist!  Please check your spelling and Prefab name.");
			}
			
			// We are done, destroy the default cube, and set it to the temporary
			GameObject.Destroy(temporaryCube);
			// temporaryCube and potentialPrefab are now the same reference, so the inequality
			// check in postInit keeps the prefab instance alive. If the load failed, both are
			// null.
			temporaryCube = potentialPrefab;
		}
	}
	
	/// <summary>
	/// Sets up the shared camera and records the start pose. It puts the exit on the Ignore Raycast
	/// layer, so wall rays pass through it, and makes the exit collider a trigger. Last, every
	/// crate recomputes its walls now that this collider exists.
	/// </summary>
	public override void postInit()
	{
		base.postInit();
		
		// Scale to XML
		transform.localScale = new Vector3(size.x, size.y, 100);
		
		// We need to destroy our temporary cube
		if (temporaryCube != potentialPrefab)
		{
			GameObject.Destroy(temporaryCube);
		}
		temporaryCube = null;
		
		// If our camera already exists, just go grab it
		if (GameObject.Find("Crate Camera") != null)
		{
			// Camera exists, just get it
			angledCamera = GameObject.Find("Crate Camera").GetComponent<Camera>();
		}
		else
		{
			// We will create an angled camera to be our object we renderer
			angledCamera = (new GameObject("New Camera")).AddComponent<Camera>();

			// Set our properties of our camera
			angledCamera.gameObject.layer = layerNum;             // Sets our layer
			// Nothing is cleared, so with depth 2 this camera draws over the output of cameras
			// with a lower depth.
			angledCamera.clearFlags = CameraClearFlags.Nothing;   // Sets our flags for our camera to no clear
			angledCamera.cullingMask = 0;                         // Sets our culling mask at default
			angledCamera.depth = 2.0f;                            // Sets the depth of the camera
			// Only objects on layer 27 are drawn by this camera.
			angledCamera.cullingMask = (1 << layerNum);           // Shifts the left to its final culling position
			angledCamera.farClipPlane = 1000f;                    // Adjusts the far clipping plane
			angledCamera.orthographic = true;                     // We don't want the angled view, we want the box view
			// The orthographic size is half the view height, so the camera covers 1000 world units
			// vertically.
			angledCamera.orthographicSize = 500;				  // Set how much we can capture in our camera viewport
			angledCamera.transform.position = new Vector3(0, -150, -100);            // Sets our position where the mesh will be located
			angledCamera.transform.rotation = Quaternion.Euler(345, 0, 0); // Sets our rotation for our camera
			// Every crate finds the camera by this name, here and in FixedUpdate, so only one
			// camera is created per scene. Under any other name, each crate would create its own.
			angledCamera.name = "Crate Camera";                   // Names the camera properly
		}

		// Save our position into global vars
		newPos = transform.position;
		// resetPosition restores origPos and origRot. Setting newPos to the current position keeps
		// FixedUpdate idle until a drag.
		origPos = transform.position;
		origRot = transform.rotation;
		
		// Change our layer
		if (isExit == false)
		{			
			// Save to our layer
			layer = layerNum;
		}
		else
		{			
			// Make us ignore our raycast
			layer = LayerMask.NameToLayer( "Ignore Raycast" );
		}
		
		// Create my collider
		createCollider();

		// If we are the exit, we need to modify our colliders a bit
		if (isExit == true)
		{
			// Make it so that our collider doesn't take into account collisions
			((BoxCollider)meshCollider).isTrigger = true;
		}
		
		// If we're looking for special collision, we need a rigidbody
		if (isSpecial == true)
		{
			// Create us a rigid body
			Rigidbody myRigidBody = gameObject.AddComponent<Rigidbody>();
			// Unity sends trigger messages only when a Rigidbody is involved, so special pieces
			// need one to receive OnTriggerEnter from the exit. Gravity is off so the block does
			// not fall.
			myRigidBody.useGravity = false;
		}
		
		// Update all the objects
		foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
		{
			// Update all our crates
			myCrate.SendMessage("updateWallLocs");
		}
	}
	
	/// <summary>
	/// Case-insensitive substring match. Horizontal words are tested first, so a value containing
	/// both, such as "left-up", gives HORI. When nothing matches, the field keeps its value, which
	/// is BOTH by default as the first enum member.
	/// </summary>
	internal void setSlideDirection(string theDir)
	{
		// We are checking both hori and vert
		if (theDir.ToLower().Contains("hor") || theDir.ToLower().Contains("left") || theDir.ToLower().Contains("right"))
		{
			// We are horizontal sliding
			mySlidingDirection = SlideDir.HORI;
		}
		else if (theDir.ToLower().Contains("ver") || theDir.ToLower().Contains("up") || theDir.ToLower().Contains("down"))
		{
			// We are checking vertical
			mySlidingDirection = SlideDir.VERT;
		}
	}
	
	/// <summary>
	/// Adds a BoxCollider only when none exists, so repeated calls don't stack colliders.
	/// </summary>
	protected override void createCollider()
	{
		// If we don't have a Mesh currently, we need to create us one
		if (gameObject.GetComponent(typeof(BoxCollider)) == null)
		{
			// Create the mesh we need
			meshCollider = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		}
	}
	
	#endregion
	
	#region Usable Methods
	
	/// <summary>
	/// Called by name through SendMessage from postInit and OnMouseUp, so renaming it silently
	/// stops wall updates. Fixed pieces and a won puzzle keep the walls they already have.
	/// </summary>
	private void updateWallLocs()
	{
		// Check to see if we are a special item, in which we don't want to calculate our wall locations
		// These will just sit there and work with no hassle
		if (isWall == true || isExit == true || isRestartButton == true || isWon == true)
		{
			// Return as we don't want to do anything else
			return;
		}
		
		// Logic to detect where we have to go in certain directions
		switch (mySlidingDirection)
		{
			// If we are sliding horizontally
			case SlideDir.HORI:
				leftWallLoc = getLeftWall();
				rightWallLoc = getRightWall();
				break;
			// If we are sliding Vertically
			case SlideDir.VERT:
				topWallLoc = getTopWall();
				bottomWallLoc = getBottomWall();
				break;
			// If we are sliding both, the walls don't matter, thus we have no wall
			case SlideDir.BOTH:
				leftWallLoc = getLeftWall();
				rightWallLoc = getRightWall();
				topWallLoc = getTopWall();
				bottomWallLoc = getBottomWall();
				break;
		}
	}
	
	/// <summary>
	/// Casts left from two points set pixelRayOffset inside the left edge, one near each corner, so
	/// a wall touching only one end is still found. Starting inside the block's own box keeps the
	/// rays from hitting the block itself. Example: centre x 100, width 50, height 20 gives ray
	/// starts at x 77 and y ±8 from the centre. Returns the x of the nearer hit; on a tie the first
	/// ray wins, and -10000 comes back when neither ray hits.
	/// </summary>
	private float getLeftWall()
	{
		// Get our starting information for our ray
		// Take us to the left side of our box collider and do two points of collision
		Vector3 start = transform.localPosition - new Vector3((transform.localScale.x / 2) - pixelRayOffset, -(transform.localScale.y / 2) + pixelRayOffset);
		
		// Declare my hit
		RaycastHit hit = new RaycastHit();
		
		// Now, move us right, and cast to the left  * BOTTOM OFFSET *
		float bottomLeft = -10000f;
		float bottomDist = -10000f;
		float bLDist = float.MaxValue;
		float bLBDist     = float.MaxValue;
		if (Physics.Raycast(start, Vector3.left, out hit))
		{
			// We have hit something, record our position to left and our distance
			bottomLeft = hit.point.x;
			bLDist = hit.distance;
		}
		
		// Now, move us right, and cast to the left  * TOP OFFSET *
		start = transform.localPosition - new Vector3((transform.localScale.x / 2) - pixelRayOffset, (transform.localScale.y / 2) - pixelRayOffset);
		hit = new RaycastHit();
		if (Physics.Raycast(start, Vector3.left, out hit))
		{
			// We have hit something, record our data
			bottomDist = hit.point.x;
			bLBDist = hit.distance;
		}
		
		// We know have two wall positions, the one that is closest is the one we should consider
		if (bLDist > bLBDist)
		{
			// If the bottom left is closer, record that as LeftWall X position
			return bottomDist;
		}
		else if (bLDist <= bLBDist)
		{
			// If the top left is closer, record that as the Left Wall X position
			return bottomLeft;
		}
		else
		{
			return -10000f;
		}
	}
	
	/// <summary>
	/// Mirror of getLeftWall: rays cast right from just inside the right edge near both corners.
	/// Returns the nearer hit x, or -10000.
	/// </summary>
	private float getRightWall()
	{
		// Get our starting information for our ray
		// Take us to the left side of our box collider and do two points of collision
		Vector3 start = transform.localPosition + new Vector3((transform.localScale.x / 2) - pixelRayOffset, (transform.localScale.y / 2) - pixelRayOffset);
		
		// Declare my hit
		RaycastHit hit = new RaycastHit();
		
		// Now, move us right, and cast to the left  * TOP OFFSET *
		float topRight = -10000;
		float topDist = -10000;
		float tRDist = float.MaxValue;
		float tRTDist = float.MaxValue;
		if (Physics.Raycast(start, Vector3.right, out hit))
		{
			// We have hit something, record our position to left and our distance
			topRight = hit.point.x;
			tRDist = hit.distance;
		}
		
		// Now, move us down, and cast to the right  * BOTTOM OFFSET *
		start = transform.localPosition + new Vector3((transform.localScale.x / 2) - pixelRayOffset, -(transform.localScale.y / 2) + pixelRayOffset);
		hit = new RaycastHit();
		if (Physics.Raycast(start, Vector3.right, out hit))
		{
			// We have hit something, record our data
			topDist = hit.point.x;
			tRTDist = hit.distance;
		}
		
		// We know have two wall positions, the one that is closest is the one we should consider
		if (tRDist > tRTDist)
		{
			return topDist;
		}
		else if (tRDist <= tRTDist)
		{
			return topRight;
		}
		else
		{
			return -10000;
		}
	}
	
	/// <summary>
	/// Rays cast up from just below the top edge near both sides. Returns the nearer hit y, or
	/// -10000.
	/// </summary>
	private float getTopWall()
	{
		// Get our starting information for our ray
		// Take us to the left side of our box collider and do two points of collision
		Vector3 start = transform.localPosition + new Vector3(-(transform.localScale.x / 2) + pixelRayOffset, (transform.localScale.y / 2) - pixelRayOffset);
		
		// Declare my hit
		RaycastHit hit = new RaycastHit();
		
		// Now, move left, and cast up  * LEFT OFFSET *
		float leftTop = -10000;
		float leftDist = -10000;
		float lTDist = float.MaxValue;
		float lTLDist = float.MaxValue;
		if (Physics.Raycast(start, Vector3.up, out hit))
		{
			// We have hit something, record our position to left and our distance
			leftTop = hit.point.y;
			lTDist = hit.distance;
		}
		
		// Now, move us down, and cast up  * RIGHT OFFSET *
		start = transform.localPosition + new Vector3((transform.localScale.x / 2) - pixelRayOffset, (transform.localScale.y / 2) - pixelRayOffset);
		hit = new RaycastHit();
		if (Physics.Raycast(start, Vector3.up, out hit))
		{
			// We have hit something, record our data
			leftDist = hit.point.y;
			lTLDist = hit.distance;
		}
		
		// We know have two wall positions, the one that is closest is the one we should consider
		if (lTDist > lTLDist)
		{
			return leftDist;
		}
		else if (lTDist <= lTLDist)
		{
			return leftTop;
		}
		else
		{
			return -10000;
		}
	}
	
	/// <summary>
	/// Rays cast down from just above the bottom edge near both sides. Returns the nearer hit y, or
	/// -10000.
	/// </summary>
	private float getBottomWall()
	{
		// Get our starting information for our ray
		// Take us to the left side of our box collider and do two points of collision
		Vector3 start = transform.localPosition + new Vector3(-(transform.localScale.x / 2) + pixelRayOffset, -(transform.localScale.y / 2) + pixelRayOffset);
		
		// Declare my hit
		RaycastHit hit = new RaycastHit();
		
		// Now, move left, and cast down  * LEFT OFFSET *
		float leftDown = -10000;
		float leftDist = -10000;
		float lDDist = float.MaxValue;
		float lDLDist = float.MaxValue;
		if (Physics.Raycast(start, Vector3.down, out hit))
		{
			// We have hit something, record our position to left and our distance
			leftDown = hit.point.y;
			lDDist = hit.distance;
		}
		
		// Now, move us right, and cast down  * RIGHT OFFSET *
		start = transform.localPosition + new Vector3((transform.localScale.x / 2) - pixelRayOffset, -(transform.localScale.y / 2) + pixelRayOffset);
		hit = new RaycastHit();
		if (Physics.Raycast(start, Vector3.down, out hit))
		{
			// We have hit something, record our data
			leftDist = hit.point.y;
			lDLDist = hit.distance;
		}
		
		// We know have two wall positions, the one that is closest is the one we should consider
		if (lDDist > lDLDist)
		{
			return leftDist;
		}
		else if (lDDist <= lDLDist)
		{
			return leftDown;
		}
		else
		{
			return -10000;
		}
	}
	
	/// <summary>
	/// Clamps newPos, set by OnMouseDrag, against the cached walls and then applies it. Edges are
	/// compared in the crate camera's screen space, so the clamp follows what that camera shows.
	/// </summary>
	private void FixedUpdate()
	{
		// Typically when winning, we don't want them to screw around with the blocks
		if (isWall == true || isExit == true || isRestartButton == true || isWon == true || Game.current.gameIsPaused)
		{
			// Return since the cube doesn't need to do anything
			return;
		}
		
		// Check to see if our angled camera exists first
		if (angledCamera == null && GameObject.Find("Crate Camera") != null)
		{
			// Camera exists, just get it
			angledCamera = GameObject.Find("Crate Camera").GetComponent<Camera>();
        }
		
		// Check if we are no longer where we want to be
		if (transform.position != newPos && angledCamera != null)
		{	
			// Calculate how the object should move on the screen
			Vector3 leftPos = newPos - new Vector3(transform.localScale.x / 2, 0);
			Vector3 rightPos = newPos + new Vector3(transform.localScale.x / 2, 0);
			Vector3 topPos = newPos + new Vector3(0, transform.localScale.y / 2);
			Vector3 bottomPos = newPos - new Vector3(0, transform.localScale.y / 2);
			
			// Conditions for horizontal movement
			switch (mySlidingDirection)
			{
				// Example: with the left wall at x -200 and a width of 50, once the left edge
				// projects at or past the wall, newPos.x becomes -175 so the edge sits on the
				// wall.
				case SlideDir.HORI:
					// Logic for our left and right walls
					if (angledCamera.WorldToScreenPoint(leftPos).x <= angledCamera.WorldToScreenPoint(new Vector3(leftWallLoc, 0, 0)).x)
					{
						// We are to the left of the border, go back to default							
						newPos.x = leftWallLoc + (transform.localScale.x / 2);
					}
					else if (angledCamera.WorldToScreenPoint(rightPos).x >= angledCamera.WorldToScreenPoint(new Vector3(rightWallLoc, 0, 0)).x)
					{
						// We are to the right of the border, go back to the border
						newPos.x = rightWallLoc - (transform.localScale.x / 2);
					}
					break;
				// Both sides subtract from Screen.height, so the test reduces to edge y +
				// angleOffset against wall y. With the top edge at 300 px and the wall at 316 px,
				// 318 >= 316, and the block snaps under the top wall.
				case SlideDir.VERT:
					// Logic for our up and down walls
					if (Screen.height - ((angledCamera.WorldToScreenPoint(topPos).y) + angleOffset) <= Screen.height - angledCamera.WorldToScreenPoint(new Vector3(0, topWallLoc, 0)).y)
					{
						// We are above the top border, go back to the top border
						newPos.y = topWallLoc - (transform.localScale.y / 2);
					}
					else if (Screen.height - ((angledCamera.WorldToScreenPoint(bottomPos).y) + angleOffset) >= Screen.height - angledCamera.WorldToScreenPoint(new Vector3(0, bottomWallLoc, 0)).y)
					{
						// We are below the bottom border, go to the bottom border
						newPos.y = bottomWallLoc + (transform.localScale.y / 2);
					}
					// We haven't hit a barrier, update the actual picture with the newPos
					break;
					// If both, who cares
				case SlideDir.BOTH:
					// No clamping here: a block that slides both ways follows the snapped cursor.
					break;
			}
			
			// Update the location of our file
			transform.position = newPos;  // We want to work in WIP new position
			transform.rotation = origRot; // Lays the object down
		}
	}
	
	/// <summary>
	/// The restart button resets every crate and stops there. Otherwise every crate is flagged
	/// someoneIsDragging and then this one is cleared, so release and hover on other blocks are
	/// ignored until this drag ends. offset keeps the grab point under the cursor instead of
	/// jumping the block's centre to it.
	/// </summary>
	private void OnMouseDown()
	{
		// We never want to edit the walls or exits, so don't do anything if we hit one
		if (isWall == true || isExit == true || isWon == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		if (isRestartButton == true)
		{
			// Loop through our children
			foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
			{
				// Send them all a message to reset their position
				myCrate.SendMessage("resetPosition");
			}
			
			// Return 'cause that's all we want to do
			return;
		}
		
		// Update the cursor when dragging
		Gui_Cursor.set(draggingCursor);
		
		// Play the pickup sound
		if (pickupSound != null)
		{
			Service_Sound.play(pickupSound, SoundType.EFFECT);
		}
		
		// We don't want other objects getting screwed with, let's disable their interactivity
		foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
		{
			// Signal them to do something
			myCrate.someoneIsDragging = true;
		}
		
		// We don't want to disable our current interactivity
		someoneIsDragging = false;
		
		// Enable dragging
		isDragging = true;	
		
		// Observe our moouse position so we can work with the new cords
		offset = angledCamera.ScreenToWorldPoint(Input.mousePosition) - newPos;
	}
	/// <summary>
	/// Runs only when the mouse has moved since the last call. It only sets newPos; FixedUpdate
	/// clamps and applies it.
	/// </summary>
	private void OnMouseDrag()
	{
		if (isWall == true || isExit == true || isRestartButton == true || isWon == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		// Check to see if our mouse is different from the initial positioning
		if (oldPos != Input.mousePosition)
		{
			// Save our new position over the old position for future reference
			oldPos = Input.mousePosition;
			
			// Launch the ray camera
			Vector3 worldCords = angledCamera.ScreenToWorldPoint(oldPos) - offset;
			
			// Do our snapping logic to prefab sizes, that way we are a set position
			switch (mySlidingDirection)
			{
				// Snaps to multiples of 5 world units: 37.4 becomes 35 and 38 becomes 40.
				// Math.Round rounds halves to even, so 12.5 (2.5 steps) gives 10. The other axis
				// stays at the current position.
				case SlideDir.HORI:
					// Snap us to our X cords
					worldCords.x = ((int)Math.Round((double)worldCords.x / 5)) * 5;
					worldCords.y = transform.position.y;
					worldCords.z = transform.position.z;
					break;
				case SlideDir.VERT:
					// Snap us to our Y cords
					worldCords.x = transform.position.x;
					worldCords.y = ((int)Math.Round((double)worldCords.y / 5)) * 5;
					worldCords.z = transform.position.z;
					break;
				// If both are checked, snap us to both
				case SlideDir.BOTH:
					// Snap us to our Y cords and X cords
					worldCords.x = ((int)Math.Round((double)worldCords.x / 5)) * 5;
					worldCords.y = ((int)Math.Round((double)worldCords.y / 5)) * 5;
					worldCords.z = transform.position.z;
					break;
			}
			
			// Save data for our drag
			newPos = worldCords;
			
			// The dragging sound starts only when it isn't already playing, so it doesn't restart
			// on every move.
			if ((draggingSound != null) && (Service_Sound.isPlaying(draggingSound) == false))
			{
				Service_Sound.play(draggingSound, SoundType.EFFECT);
			}
		}
	}
	/// <summary>
	/// Walls are recomputed for every crate because the dropped block may now bound the others.
	/// Clearing someoneIsDragging on all crates at the end re-enables hover and release handling.
	/// </summary>
	private void OnMouseUp()
	{
		// Nothing happens when you click and hold 'on the boarder' or on an exit
		if (isWall == true || isExit == true || isWon == true || someoneIsDragging == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		// Update all the objects
		foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
		{
			// Update all our crates
			myCrate.SendMessage("updateWallLocs");
		}
		
		// We want to play our sound
		if (dropSound != null)
		{
			// Play our sound
			Service_Sound.play(dropSound, SoundType.EFFECT);
		}
		if (Service_Sound.isPlaying(draggingSound) == true)
		{
			// Play our sound
			Service_Sound.stop(draggingSound);
		}
		
		// Not dragging anymore, update our cursor  * LAST INIT *
		Gui_Cursor.set("idle");
		
		// Set our motions to false
		foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
		{
			// Signal everyone can be touched
			myCrate.someoneIsDragging = false;
		}
		
		// Not dragging anymore
		isDragging = false;
	}
	
	/// <summary>
	/// The hover cursor is shown only when no drag is in progress anywhere.
	/// </summary>
	private void OnMouseOver()
	{
		// If we are of the exit type, don't do anything
		if (isWall == true || isExit == true || isWon == true || isDragging == true || someoneIsDragging == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		// Update the cursor when dragging
		Gui_Cursor.set(cursorID);
	}
	
	private void OnMouseExit()
	{
		// If we are of the exit type, don't do anything
		if (isWall == true || isExit == true || isWon == true || isDragging == true || someoneIsDragging == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		// Tell cursor manager that we are idle
		// Update cursor when idle
		Gui_Cursor.set("idle");
	}
	
	/// <summary>
	/// Called by name through SendMessage from the restart button. newPos is reset too; otherwise
	/// FixedUpdate would move the block back to its last drag target. Does nothing while paused or
	/// after a win.
	/// </summary>
	public void resetPosition()
	{
		// Don't do anything to our walls because we don't want them to get out of whack
		if (isWall == true || isExit == true || isRestartButton == true || isWon == true || Game.current.gameIsPaused == true)
		{
			return;
		}
		
		// We want to reset our position when the restart button is hit
		transform.position = origPos;
		newPos = transform.position;
		transform.rotation = origRot; // Lays the object down
	}
	
	/// <summary>
	/// Only special pieces react, and only once. Setting isWon on every crate makes input,
	/// FixedUpdate and wall updates return early, freezing the puzzle before the script runs.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		// Check to see if we showed a trig signal
		if (isSpecial == false || isWon == true)
		{
			// Go back, don't worry about it!
			return;
		}
		
		// Signal to all
		isWon = true;
		
		// Update our cursor when idle
		Gui_Cursor.set("idle");
		
		// Loop through our children
		foreach (SlidingCollisionItems myCrate in UnityEngine.Object.FindObjectsOfType(typeof(SlidingCollisionItems)))
		{
			// Set my sliders to false
			myCrate.someoneIsDragging = false;
			myCrate.isWon = true;
		}
		
		// Turn off dragging
		isDragging = false;
		
		// Check our script
		if (script != string.Empty)
		{
			// Run our script
			Service_Scripting ss = Service.get<Service_Scripting>();
			ss.runScript(script);
		}
	}
	
	/// <summary>
	/// Returns the same string for any location; the cursor itself is set in the OnMouse handlers.
	/// </summary>
	public override string getMouseCursor(Point2D location)
	{
		// Do our default cursor
		return "illhandleit";
	}
	
	public override void cleanup()
	{
		// If we are our restart button, we need to unlock our exclusivity
		if (isRestartButton == true)
		{
			// Sweet, let's unlock!
			exclusive.drop(this);
		}
		
		// We are done, base the cleanup
		base.cleanup();
	}
	
	/// <summary>
	/// Base click handling becomes a no-op; input arrives through Unity's OnMouseDown instead.
	/// </summary>
	public override bool mouseDown(Point2D mouseLoc)
	{
		// Don't do anything special
		return false;
	}
	
	public override void mouseUp(Point2D mouseLoc)
	{
		// Don't do anything special
	}
	
	/// <summary>
	/// isWon joins the saved properties, so the win flag is stored with the base set.
	/// </summary>
	protected override List<string> getSaveDataProperties()
	{
		List<string> propList = base.getSaveDataProperties();
		propList.Add("isWon");
		return propList;
	}
	
	#endregion
}
