using UnityEngine;
using System;
using System.Collections.Generic;

//item that can be dragged around and snapped onto the pieces it is linked to
public class PieceableItem : DraggableItem
{
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	
	public Point2D target;	
	private string script;
	private string placeEffect;
	private Point2D effectOffset;
	public float originalZDepth;
	private List<PieceableItem> otherItems = new List<PieceableItem>();
	
	private List<string> linkIDs = new List<string>();
	public bool immovable=false; //do not allow this to be dragged
	
	/// <summary>
	/// Shared by every PieceableItem in every puzzle; entries are added in postInit and leave only
	/// through cleanup.
	/// </summary>
	private static List<Link> links = new List<Link>();
	
	/// <summary>
	/// Pairs two pieces that may snap together. relativeOffset is piece2.target minus piece1.target
	/// at creation, and active turns true once they snap. Nothing here sets it back to false.
	/// </summary>
	public class Link
	{
		public PieceableItem piece1;
		public PieceableItem piece2;
		public Point2D relativeOffset;
		public bool active = false;
		public Link(PieceableItem piece1, PieceableItem piece2, Point2D relativeOffset)
		{
			this.piece1=piece1;
			this.piece2=piece2;
			this.relativeOffset = relativeOffset;
		}
		
		/// <summary>
		/// Returns null when item is neither end of the link.
		/// </summary>
		public PieceableItem otherThan(PieceableItem item)
		{
			if(piece1 == item)
			{
				return piece2;
			}
			else if(piece2 == item)
			{
				return piece1;
			}
			return null;
		}
		
		public bool contains(PieceableItem item)
		{
			if(piece1==item || piece2==item) { return true; }
			return false;
		}
	}
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
		
		target = GCTools.csvToPoint(node.getAttribute("target"));
		immovable = GCTools.stringToBool(node.getAttribute("immovable"),false);
		
		if (immovable)
		{
			isClickable = false;
		}
		
		// Immovable pieces act only as anchors: they cannot be clicked or dragged.
		dragEnable = !immovable;
		
		script = node.getAttribute("victory_script");
		
		placeEffect = node.getAttribute("placeEffect");
		effectOffset = GCTools.csvToPoint(node.getAttribute("effect_offset", "0,0"));		
		
		foreach (GCXmlNode linkNode in node.getChildren("link"))
		{
			// Link ids are matched against sibling widget ids in postInit.
			linkIDs.Add(linkNode.text);
		}		
	}
	
	/// <summary>
	/// Reads each sibling's target, so every sibling must have run initFromXmlNode before any
	/// postInit.
	/// </summary>
	public override void postInit ()
	{
		base.postInit ();
		//find other pieces, create links and build lists
		foreach (Widget wid in this.parent.getChildren())
		{
			if (wid != this && wid is PieceableItem)
			{
				otherItems.Add((PieceableItem)wid);
				//create links, if they don't exist
				if (linkIDs.Contains(wid.id))
				{
					// Example: this target (10,0), sibling target (40,0) gives offset (30,0). If
					// both pieces list each other, the pair gets two links.
					Link newLink = new Link(this, (PieceableItem)wid, ((PieceableItem)wid).target-target);
					links.Add(newLink);
				}
			}
		}
		
		// Depth tiers below originalZDepth: 0 is the anchored tier, -100 a loose movable piece,
		// -150 one snapped to movables, -200 while dragging.
		originalZDepth = depth;
		
		//shove me down in depth
		if (!immovable)
		{
			depth = originalZDepth - 100;
		}
		
		// Connects pieces that start within snap range. Passing false leaves the neighbours'
		// depths untouched.
		attemptSnap(false); //to pre-connect links
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		// Pieces tied to an immovable return false, so the click falls through to other widgets.
		if(!immovable && !isAttachedToImmovable() && base.mouseDown(mouseLoc))
		{
			return true; //pass the click up so we can use attached immovables as detach triggers
		}
		else
		{
			return false;
		}
	}

    public override void mouseMove(Point2D mouseLoc)
    {
		if(dragging)
		{
			if (!isAttachedToImmovable())
			{
        		base.mouseMove(mouseLoc);
				
				//update linked pieces
        		updateLinks();
			}
		}
    }
	
	public override void startDrag(Point2D mouseLoc)
	{
		base.startDrag(mouseLoc);
		// Paired with exclusivity.drop in release.
		exclusivity.request(this);
		
		//bring in depth
		depth = originalZDepth - 200; //anything linked should be handled in attemptSnap
		// The tree includes this piece too once it has an active link, so it also ends on the -200
		// tier.
		foreach (PieceableItem item in getConnectionTree())
		{
			item.depth = item.originalZDepth - 200;
		}
	}
	
    public override void release()
    {
		base.release();
		exclusivity.drop(this);
		
		//set depth back
		depth = originalZDepth - 100; //anything linked should be handled in attemptSnap
		foreach (PieceableItem item in getConnectionTree())
		{
			item.depth = item.originalZDepth - 100;
		}
		
		if (attemptSnap(true))
		{
			//if we have a particle defined, we should instantiate it at our position
			if(!string.IsNullOrEmpty(placeEffect))
			{
				//if we attempt to snap to a link slot, and we lock, spawn our particle
				Vector3 myPos = this.transform.position;
        		myPos.z = 0f;
				myPos.x += effectOffset.x;
				myPos.y += effectOffset.y;
				GameObject temp = (GameObject)GameObject.Instantiate(myBundleManager.loadPrefabFromAssetBundle(placeEffect), myPos, new Quaternion());
				if (temp != null)
				{
					temp.GetComponent<ParticleAnimator>().autodestruct = true;
				}
			}
		}
       
		//make tree attempt to snap after I release
		foreach (PieceableItem item in getConnectionTree())
		{
			// Lets the neighbours activate their own links to pieces near the drop point.
			item.attemptSnap(true);
		}
		
		// Re-lays out the whole tree from its anchor after any new snaps.
		updateLinks();
		
		checkVictory();
    }
	
	public override string getMouseCursor (Point2D location)
	{
		if (dragEnable && !immovable && !isAttachedToImmovable())
		{
			return base.getMouseCursor (location);
		}
		else
		{
			return string.Empty;
		}
	}
	
	private void checkVictory()
	{
		//if connection tree size equals puzzle size, victory
		if (getConnectionTree().Count == otherItems.Count+1 && script != string.Empty)
		{
			Game.current.currentScene.playScript(script);
		}
	}
	
	private void reorderAll(bool selfToTop)
	{
		//get sorted list of all pieces
		List< PieceableItem> temp = new List<PieceableItem>(otherItems);
		if(!selfToTop)
		{
			temp.Add(this);
		}
		temp.Sort(new PieceableItemComparer());
		
		//redefine depth for each piece
		foreach(PieceableItem item in temp)
		{
			if(item.isAttachedToImmovable() || item.immovable)
			{			
				item.depth = originalZDepth;
			}
			else
			{
				item.depth = originalZDepth - 100;
			}
		}
	}
	
	/// <summary>
	/// Only inactive links with matching rotation can snap. Returns true only when at least one
	/// link became active in this call.
	/// </summary>
	public bool attemptSnap(bool moveStuff)
	{
		bool didSnap=false;
		//loop through our links
		foreach (Link link in links)
		{
			//if this link points to us and is not active
			if (link.contains(this) && !link.active)
			{
				//get other piece involved
				PieceableItem other = link.otherThan(this);
				
				//and this and the other have the same rotation
				if(other.getRotation() == getRotation())
				{
					//get the other peice's target + relative offset
					Point2D targetLoc = target - other.target;
					//rotate the target offset so that we account for rotation
					targetLoc = rotatePoint(targetLoc, new Point2D(), -getRotation());
					Point2D targetLocation = other.location + targetLoc;
					//if we are within a few units of the combined locations, snap to it
					float squaredDist = targetLocation.getSquaredDistanceTo(location);
					// Squared distance, so the snap radius is about 31.6 units.
					if (squaredDist < 1000)
					{
						link.active = true;
						location.copyFrom(targetLocation);
						location = location;
				
						didSnap=true;
						

						//move this piece to the top tier if we connected to an immovable
						if (other.isAttachedToImmovable() || other.immovable)
						{
							depth = originalZDepth;
							foreach (PieceableItem item in getConnectionTree())
							{
								
								// With moveStuff false, only this piece's depth changes.
								if (moveStuff)
								{
									item.depth = item.originalZDepth;
								}
							}
						}
						else
						{
							//move to middle tier for constant movables
							depth = originalZDepth - 150;
							foreach (PieceableItem item in getConnectionTree())
							{
								
								if (moveStuff)
								{
									item.depth = item.originalZDepth;
								}
							}
						}
						
					}
				}
				
				
			}
			else if (link.contains(this) && link.active) //it's not new but it is active so we need to ensure we are in the middle level at least
			{
					depth = originalZDepth - 150;
					foreach (PieceableItem item in getConnectionTree())
					{
						
						if (moveStuff)
						{
							item.depth = item.originalZDepth;
						}
					}
			}
		}
		
		return didSnap; //for use in release to create a particle.

	}
	
	/// <summary>
	/// Returns the first link joining the two pieces, or null if there is none.
	/// </summary>
	private Link getLinkTo(PieceableItem item)
	{
		foreach (Link link in links)
		{
			if(link.piece1 == this || link.piece2 == this)
			{
				if(link.piece1 == item || link.piece2 == item)
				{
					return link;
				}
			}
		}
		return null;
	}
	
	public override void cleanup()
	{
		// Drops every link touching this piece from the shared list, so other pieces do not keep
		// references to it.
		links.RemoveAll(link => link.contains(this));
		base.cleanup();
	}
	
	/// <summary>
	/// True for an immovable piece with an active link, since the tree contains the piece itself. A
	/// piece with no active links gives false.
	/// </summary>
	private bool isAttachedToImmovable()
	{
		foreach (PieceableItem item in getConnectionTree())
		{
			if(item.immovable)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A movable piece whose tree holds an immovable hands the layout over to it, so positions
	/// always come from the fixed anchor.
	/// </summary>
	public void updateLinks()
	{
		//find start of connection tree to update from
		//get connection tree
		List<PieceableItem> tree = getConnectionTree();
		if(!immovable)
		{
			foreach(PieceableItem item in tree)
			{
				if(item.immovable)
				{
					//and update this connection tree
					item.updateLinks();
					// The immovable's own call lays out the whole tree. It skips the search, so
					// the hand-off happens only once.
					return;
				}
			}
		}

		//update pieces in tree
		foreach (PieceableItem item in tree)
		{
			// Example: this at (100,50) with target (10,0), item target (40,0): item placed at
			// (130,50).
			Point2D offset = item.target - this.target;
			item.location = offset + this.location;
		}
		
	}
	
	public List<PieceableItem> getConnectionTree()
	{
		List<PieceableItem> rVal = new List<PieceableItem>();
		getConnectionTree(ref rVal);
		return rVal;
	}
	
	/// <summary>
	/// Adds to the caller's list. The Contains check in addLinkToTree stops cycles. An A–B pair
	/// yields [B, A].
	/// </summary>
	public void getConnectionTree(ref List<PieceableItem> connTree)
	{
		//add self and other connected pieces
		foreach (Link link in links)
		{
			if(link.contains(this) && link.active)
			{
				addLinkToTree(ref connTree, link.piece1);
				addLinkToTree(ref connTree, link.piece2);
			}
		}		
	}
	
	private void addLinkToTree(ref List<PieceableItem> connTree, PieceableItem item)
	{
		if (item != this && !connTree.Contains(item))
		{
			connTree.Add(item);
			item.getConnectionTree(ref connTree);
		}
	}
}
