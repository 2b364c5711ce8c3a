/*
 * A draggable piece that snaps onto the Peg widgets among its siblings. While it is dragged,
 * mouseMove clears its current peg, and snapToPeg moves it onto the location of an active peg
 * whose box contains it, remembering that peg in tempPeg. release then calls AttachToPeg, which
 * claims the peg through Peg.requestOccupant and runs the correct or incorrect script. Sprites are
 * chosen in localUpdate whenever bTexChanged is set. The occupied peg's index and the original
 * location are saved through the property methods, and postInit reattaches the saved peg.
 */
using System.Collections.Generic;
using UnityEngine;


public class PeggableItem : DraggableItem
{
    public Peg occupiedPeg;
    public List<Peg> pegs;

	protected string targetPegID;
	public Peg previousPeg;
	protected Peg tempPeg;
		
	protected Point2D originalLocation;
    protected int occupiedPegID = -1;
    protected string script;
    protected string nonCorrectScript;
   
	protected float baseDepth;
	public bool scriptFired;
	protected bool triggerOnceOnly;
	public bool isBeingDragged;

	protected string baseTexture;
	protected string grabbedTexture;
	protected string placedTexture;
	protected string solvedTexture;
	public bool bTexChanged;
	public bool bIsCorrect;
	
	protected string resetEffect;
	
	public override void initFromXmlNode(GCXmlNode node)
    {
		this.baseTexture = node.getAttribute("texture");
		this.baseTexture = GCTools.getSpriteNameFromTextureName(this.baseTexture);
        
		this.grabbedTexture = node.getAttribute("grabbed_texture");
		this.grabbedTexture = GCTools.getSpriteNameFromTextureName(this.grabbedTexture);
        
		this.placedTexture = node.getAttribute("placed_texture");
		this.placedTexture = GCTools.getSpriteNameFromTextureName(this.placedTexture);
        
		this.solvedTexture = node.getAttribute("solved_texture");
		this.solvedTexture = GCTools.getSpriteNameFromTextureName(this.solvedTexture);

		base.initFromXmlNode(node);

		targetPegID = node.getAttribute("peg");
		
		script = node.getAttribute("script");
		nonCorrectScript = node.getAttribute("script_incorrect");
		
		resetEffect = node.getAttribute("reset_effect");
		
		triggerOnceOnly = GCTools.stringToBool(node.getAttribute("trigger_once", "false"));
		// A copy is stored so later moves of location leave it unchanged; ResetPosition returns
		// the piece here.
		originalLocation = this.location.copy();
	}
	
	public override void postInit()
    {
		// The list follows the parent's child order, and occupiedPegID indexes into it, so a saved
		// index only means the same peg if that order is unchanged.
		this.pegs = new List<Peg>();
		
		foreach(Widget child in this.parent.getChildren())
		{
			if(child is Peg)
			{
				this.pegs.Add((Peg)child);
			}
		}

		// occupiedPegID stays -1 unless it was set through setProperty("occupiedPegIndex").
		if(this.occupiedPegID == -1)
		{
			this.occupiedPeg = null;
		}
		else
		{
			// An out-of-range index, such as 3 when there are only 2 pegs, leaves the piece
			// unpegged.
			if(this.pegs.Count > this.occupiedPegID && this.pegs[occupiedPegID] != null)
			{
				this.occupiedPeg = this.pegs[this.occupiedPegID];
				this.AttachToPeg(occupiedPeg);
			}
			else{this.occupiedPeg = null;}
		}
		
		baseDepth = this.depth;
	
		this.setSprite(baseTexture);
		
		base.postInit();
	}

	public override void localUpdate(float deltaTime)
	{
		// Sprite choice: the grabbed sprite while dragging; the solved sprite only when bIsCorrect
		// is set and the piece is on its right peg; otherwise the placed sprite; the base sprite
		// when off any peg. This class only ever sets bIsCorrect to false.
		if(bTexChanged)
		{			
			if(dragging && !string.IsNullOrEmpty(grabbedTexture))
			{
				setSprite(grabbedTexture);
			}
			else if(occupiedPeg != null)
			{
				if(bIsCorrect && CheckIsWon() && !string.IsNullOrEmpty(solvedTexture))
				{
					setSprite(solvedTexture);
				}
				else if(!string.IsNullOrEmpty(placedTexture))
				{
					setSprite(placedTexture);
				}
			}
			else
			{
				setSprite(baseTexture);
			}

			NGUITools.MakePixelPerfect(graphic.transform);
			
			bTexChanged = false;
		}

		base.localUpdate(deltaTime);
	}
	
	public override void startDrag(Point2D mouseLoc)
	{
		base.startDrag(mouseLoc);
		
		// A piece already on its right peg keeps its depth and flags. Otherwise depth is shifted
		// by 100 while dragging, and release restores baseDepth.
		if(!CheckIsWon())
		{
			bTexChanged = true;
			bIsCorrect = false;
			baseDepth = depth;
			depth -= 100;
		}
	}
	public override void mouseMove(Point2D mouseLoc)
	{
		base.mouseMove(mouseLoc);
		
		if(dragging)
		{
			// Reset on every move, so only a peg found during this move is attached on release.
			this.tempPeg = null;
			isBeingDragged = true;
			snapToPeg ();
		}
		else
		{
			isBeingDragged = false;
		}
	}
	
	public override void release()		
    {
		base.release();
		
		if(this.tempPeg != null){AttachToPeg(tempPeg);}
		
		bTexChanged = true;
		
		depth = baseDepth;
		
		if(!CheckIsWon())
		{
			bTexChanged = true;
			bIsCorrect = false;
		}
	}
	
	public virtual void snapToPeg()
	{
		// Leaving the current peg records it as previousPeg, which Peg.requestOccupant uses to
		// swap a displaced occupant back there.
		if(occupiedPeg != null)
		{
			previousPeg = occupiedPeg;
			occupiedPeg.ClearPeg();
		}
		occupiedPeg = null;
        // The loop does not stop at a match, so if several pegs contain the piece, the last one in
        // the list wins. An occupied peg counts only if its occupant is draggable.
        foreach (Peg peg in pegs)
        {
			if(peg.ActiveEnabled)
			{
	        	if (peg.checkDistance(this))
            	{
					if(peg.occupant != null)
					{
						if(peg.occupant.dragEnable)
						{
							snapToPeg(peg);
						}
					}
					else
					{
						snapToPeg(peg);
					}
            	}
			}
		}
	}
	public virtual void snapToPeg(Peg peg)
	{
		if(peg!=null)
		{
			if(peg.ActiveEnabled)
			{
				this.location = this.location.copyFrom(peg.location);
				tempPeg = peg;
			}
		}
	}
	
	public virtual void AttachToPeg(Peg peg)
	{

		if(peg != null){
			
		if(peg.ActiveEnabled)
		{
		
			if(this.occupiedPeg != null){this.occupiedPeg.ClearPeg();}

			this.snapToPeg(peg);

			// occupiedPeg is set to this peg whatever requestOccupant returns.
			peg.requestOccupant(this);
			occupiedPeg = peg;
			tempPeg = null;

			if(this.occupiedPeg != null)
			{
				occupiedPegID = this.pegs.IndexOf(occupiedPeg);
			}
			else
			{
				occupiedPegID = -1;
			}
			
			if(isOnRightPeg())
			{
				if(this.script != string.Empty)
				{
					// The script runs every time when triggerOnceOnly is false, and only the first
					// time when it is true; scriptFired is saved, so this holds across loads.
					if (this.triggerOnceOnly && !this.scriptFired || !this.triggerOnceOnly)
					{
						Service.get<Service_Scripting>().runScript(this.script);	
						scriptFired = true;
					}
				}
			}
			else
			{
				if(nonCorrectScript != string.Empty)
				{
					Service.get<Service_Scripting>().runScript(this.nonCorrectScript);	
				}
			}
		}
		}
		else
		{
			UnityEngine.Debug.Log(this.id + ".AttachToPeg() peg == null");
		}
	}
	
	public virtual void ResetPosition()
	{
		bTexChanged = true;
		
		// The reset effect plays only if the piece was on a peg when reset.
		if(!string.IsNullOrEmpty(resetEffect) && occupiedPeg != null)
		{
			GameObject PlingPoof_GO = myBundleManager.loadPrefabFromAssetBundle(resetEffect);
			if(PlingPoof_GO != null)
			{
				GameObject pling = (GameObject)GameObject.Instantiate(PlingPoof_GO, this.transform.position, this.transform.rotation);
				pling.particleEmitter.Emit();
				pling.GetComponent<ParticleAnimator>().autodestruct = true;
				GCTools.MoveToLayer(pling.transform, LayerMask.NameToLayer("Particles"));
			}
		}
		
		this.dragging = false;
		this.location = this.location.copyFrom(originalLocation);
		// The peg's occupant field is not cleared here; Peg.requestOccupant overwrites it right
		// after calling this.
		this.occupiedPeg = null;
		this.previousPeg = null;
		this.tempPeg = null;
	}
	
	public virtual bool CheckIsWon()
    {
		return this.isOnRightPeg();
	}
	
	public virtual bool isOnRightPeg()
    {
	    if(this.occupiedPeg != null)
	    {
			// targetPegID may list several peg ids, such as "pegA,pegB"; being on either one
			// counts as right.
			if(targetPegID.Contains(","))
			{
				foreach(string widgetPath in GCTools.csvToStringList(targetPegID))
				{
					if(widgetPath == occupiedPeg.id)
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return occupiedPeg.id == targetPegID;
			}
		}
		
		return false;
	}
	
	public bool isOnAnyPeg()
	{
	    if(this.occupiedPeg != null)
	    {
	    		return true;
	    }
		return false;
	}
	
    public override object getProperty(string propertyID)
    {
        if (propertyID == "occupiedPegIndex")
        {
            if (this.occupiedPeg != null)
            {
                return this.pegs.IndexOf(occupiedPeg);
            }
            else
            {
                return -1;
            }
        }
       
        if (propertyID == "originalLocationCSV")
        {
			if(originalLocation != null)
			{
				// Saved as "x,y" text, which setProperty parses back into a Point2D.
				return this.originalLocation.x + "," + this.originalLocation.y;
			}
			else
			{
            	return this.location.x + "," + this.location.y;
			}
        }
        
        return base.getProperty(propertyID);
    }

    public override void setProperty(string propertyID, object propertyValue)
	{
        if (propertyID == "occupiedPegIndex")
        {
            // Only stored here; postInit uses it to reattach the peg.
            this.occupiedPegID = GCTools.stringToInt(propertyValue.ToString());
        }
        if (propertyID == "originalLocationCSV")
        {
            this.originalLocation = new Point2D((string)propertyValue);
            this.location = this.location.copyFrom(this.originalLocation);
        }
        base.setProperty(propertyID, propertyValue);
	}
	
    protected override List<string> getSaveDataProperties()
    {
        List<string> propertiesToSave = base.getSaveDataProperties();
        propertiesToSave.Add("occupiedPegIndex");
		propertiesToSave.Add("originalLocationCSV");
		propertiesToSave.Add("scriptFired");        
        return propertiesToSave;
    }

    /// <summary>
    /// With several targets, the first peg that is empty or holds a misplaced piece is chosen. If
    /// none qualifies, the loop ends on the last listed path, so the piece attaches there and swaps
    /// with its occupant. If that last path is not a Peg, nothing happens.
    /// </summary>
    public void SnapToCorrectPeg()
    {
		Peg correctPeg = null;
		if(targetPegID.Contains(","))
		{
			foreach(string widgetPath in GCTools.csvToStringList(targetPegID))
			{
				correctPeg = this.parent.getWidgetByPath(widgetPath) as Peg;
				if(correctPeg != null)
				{
					if(correctPeg.occupant == null)
					{
						break;
					}
					else
					{
						if(!correctPeg.occupant.isOnRightPeg())
						{
							break;
						}
					}
				}
			}
		}
		else
		{
        	correctPeg = this.parent.getWidgetByPath(targetPegID) as Peg;
        }
        
        if (correctPeg != null)
        {
            this.AttachToPeg(correctPeg);
        }
    }
}
