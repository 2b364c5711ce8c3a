/*
 * Moves a widget along a straight path between its XML location and dest, interpolating size
 * toward dest_size, using a 0-to-1 positionOnLine. mouseDown builds a drag line through the
 * pointer, mouseMove projects the pointer onto it to set targetPosition, and localUpdate eases
 * positionOnLine toward that target at maxSpeed and places the widget. Position and the enabled
 * flag are saved, and postApplyState resyncs the target after a load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Slidable item class.
/// 
/// Intended to be controlled by external objects for more complex behaviour.
/// </summary>

public class SlidableItem : GhostGameWidget
{
	protected Point2D slideLock;
	
	protected Point2D origin;
	protected Point2D originSize;
	protected Point2D destination;
	protected Point2D destinationSize;
	
	protected bool mouseDownFlag;
	
	protected float lineLock;
	
	/// <summary>
	/// A value of 0 places the widget at origin and 1 places it at destination; localUpdate
	/// interpolates location and size from it.
	/// </summary>
	public float positionOnLine;
	
	/// <summary>
	/// Where positionOnLine is heading; it is set by dragging and by subclasses.
	/// </summary>
	protected float targetPosition;
	
	protected float startPosition;
	
	// Line endpoints
	protected Point2D lineEnd = new Point2D();
	
	protected Point2D lineStart = new Point2D();
	
	protected Point2D LastMouseLoc = new Point2D();
	
	protected float maxSpeed = 5f;
	
	protected string normalCursor = string.Empty;
	
	protected string slidingCursor = string.Empty;

	//Sounds

	private AudioClip grabSound;
	private AudioClip draggingSound;
	private AudioClip letgoSound;

	private AudioSource grabSoundSource;
	private AudioSource draggingSoundSource;
	private AudioSource letgoSoundSource;

	public bool slidingEnabled = true;
	
	public SlidableItem()
	{

	}


	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		
		base.initFromXmlNode(node);
		
		// origin and originSize are captured after base init, so they hold the XML location and
		// size.
		origin = location.copy();
		
		originSize = size.copy();
		
		destination = GCTools.csvToPoint(node.getAttribute("dest"));
		
		destinationSize = GCTools.csvToPoint(node.getAttribute("dest_size"));
		
		slidingCursor = node.getAttribute("cursor_when_sliding");
		
		// Remembered so mouseUp can restore the cursor that mouseDown swaps out.
		normalCursor = cursorID;
		
		maxSpeed = GCTools.stringToFloat(node.getAttribute("max_speed"), 5f);

		slidingEnabled = GCTools.stringToBool(node.getAttribute("sliding_enabled"), true);
		
		positionOnLine = targetPosition = GCTools.stringToFloat(node.getAttribute("start_position"));

		//AUDIO

		if (!string.IsNullOrEmpty(node.getAttribute("grab_sound")))
		{
			grabSound = SoundsManager.requestAudioClip(node.getAttribute("grab_sound"));
		}
		if (!string.IsNullOrEmpty(node.getAttribute("dragging_sound")))
		{
			draggingSound = SoundsManager.requestAudioClip(node.getAttribute("dragging_sound"));
		}
		if (!string.IsNullOrEmpty(node.getAttribute("letgo_sound")))
		{
			letgoSound = SoundsManager.requestAudioClip(node.getAttribute("letgo_sound"));
		}
	}


	public override void postInit()
	{
		base.postInit();
		
		// Runs one update with zero time so the widget is placed at start_position before the
		// first frame.
		localUpdate(0);
		
		if (destinationSize.isZero())
			
			destinationSize = size;
	}


	public float getSlidePosition()
	{
		return positionOnLine;
	}
	
	
	public override string getMouseCursor(Point2D location)
	{
		if (slidingEnabled && ActiveEnabled)
		{

			return base.getMouseCursor(location);
		}
		return string.Empty;
	}


	public override bool mouseDown(Point2D mouseLoc)
	{
		if (!ActiveEnabled || !slidingEnabled)
		{
			return false;
		}
		
		mouseDownFlag = true;
		
		Main.instance.DragLocked = true;
		
		// The drag line is shifted so the pointer sits at the current fraction. With origin (0,0),
		// destination (100,0), positionOnLine 0.25 and a press at (60,10), lineStart is (35,10)
		// and lineEnd is (135,10); moving the pointer to x 85 then gives t 0.5.
		lineStart.x = mouseLoc.x - (destination.x - origin.x) * positionOnLine;
		lineStart.y = mouseLoc.y - (destination.y - origin.y) * positionOnLine;
		
		lineEnd.x = lineStart.x + (destination.x - origin.x);
		lineEnd.y = lineStart.y + (destination.y - origin.y);

		//AUDIO

		if (grabSound != null)
		{
			Service_Sound.play(grabSound, SoundType.EFFECT);
		}

		// set cursor to holding the thing
		cursorID = slidingCursor;
		
		return true;
	}
	
	
	public override void mouseUp(Point2D mouseLoc)
	{
		base.mouseUp(mouseLoc);
		
		if (!ActiveEnabled)
		{
			return;
		}
		
		// Only a release that follows an accepted press clears DragLocked and plays the release
		// sound.
		if (mouseDownFlag)
		{
			Main.instance.DragLocked = false;
			
			mouseDownFlag = false; 
			
			// set cursor back to normal
			cursorID = normalCursor;

			//AUDIO

			if (letgoSound != null)
			{
				Service_Sound.play(letgoSound, SoundType.EFFECT);
			}
		}
	}
	
	
	public override void mouseMove(Point2D mouseLoc)
	{
		base.mouseMove(mouseLoc);
		
		if (!ActiveEnabled)
		{
			return;
		}
		
		if (mouseDownFlag)
		{
			setTargetPosition(closestPointGetT(lineStart, lineEnd, mouseLoc));
		}
	}
	
	
	public virtual void setTargetPosition(float value)
	{
		targetPosition = value;
	}
	
	
	public override void localUpdate(float deltaTime)
	{
		debugClickbox = ActiveEnabled && slidingEnabled;
		
		base.localUpdate(deltaTime);
		
		// Location and size use positionOnLine before it steps this frame, so the drawn position
		// trails the value by one update.
		location = ((destination - origin) * positionOnLine) + origin;
		size = ((destinationSize - originSize) * positionOnLine) + originSize;
		
		if (targetPosition != positionOnLine)
		{
			//AUDIO
			if (draggingSound != null && draggingSoundSource == null)
			{
				// The drag sound starts once while the value is still moving, and it is stopped
				// once the value matches the target.
				draggingSoundSource = Service_Sound.play(draggingSound, SoundType.EFFECT);
			}
			GCTools.approachValue(ref positionOnLine, targetPosition, deltaTime * maxSpeed);
		}
		else
		{
			if (draggingSoundSource != null)
			{
				Service_Sound.stop(draggingSoundSource);	
			}
			
		}

	}
	
	
	public static float closestPointGetT(Point2D lineA, Point2D lineB, Point2D point)
	{
		Point2D AP = point - lineA;
		
		Point2D AB = lineB - lineA;
		
		var lengthSquared	= AB.x * AB.x + AB.y * AB.y;
		
		var dotprod	= AP.x * AB.x + AP.y * AB.y;
		
		// This is the projection of the point onto AB as a fraction of its length, clamped to 0..1
		// so a pointer beyond either end pins to that end.
		float magnitude	= dotprod / lengthSquared;
		
		if (magnitude < 0)
		{
			magnitude = 0;
		}
		else if (magnitude > 1)
		{
			magnitude = 1;
		}
		
		return magnitude;
	}
	
	
	public static Point2D getClosestPoint(Point2D lineA, Point2D lineB, Point2D point)
	{
		Point2D AP = point - lineA;

		Point2D AB = lineB - lineA;

		var lengthSquared	= AB.x * AB.x + AB.y * AB.y;
		
		var dotprod	= AP.x * AB.x + AP.y * AB.y;

		float magnitude	= dotprod / lengthSquared;
		
		if (magnitude < 0)
		{
			magnitude = 0;
		}
		else if (magnitude > 1)
		{
			magnitude = 1;
		}
		
		Point2D closestPoint = lineA + AB * magnitude;
		
		return closestPoint;
	}
	
	
	public override void postApplyState()
	{
		// Syncs the target to the restored position so the item stays put instead of sliding
		// toward a stale target.
		targetPosition = positionOnLine;

		base.postApplyState();
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> l = base.getSaveDataProperties();
		l.Add("positionOnLine");
		l.Add("slidingEnabled");
		return l;
	}

}
