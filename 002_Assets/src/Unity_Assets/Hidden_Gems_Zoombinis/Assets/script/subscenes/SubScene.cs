/*
 * Shows a widget as a pop-up region rendered through its own orthographic viewport camera, and
 * keeps it hidden until show() is called. postInit builds the viewport inside the subscene_panel
 * GUI's corners, adds a second camera for particles and deactivates the children. show and hide
 * toggle isActive, ActiveEnabled, the children and the panel alpha together. Input and item drops
 * reach the base widget only while it is shown, and only when the mouse, remapped through the
 * viewport camera, lands inside the widget's rect.
 */
using UnityEngine;

public class SubScene : GhostGameWidget
{
	Gui_SubScene subsceneGui;
	public bool isActive;
	public bool isLocked;
	
	UIGameViewport viewport;
	
	private UIPanel m_panel;
	
	public VoidEvent onClose;
	
	public SubScene()
	{
		
	}
	
	/// <summary>
	/// isClickable is set before the base init runs. The added UIPanel starts at alpha 0, and depth
	/// is raised by 2000 above the value read from the node.
	/// </summary>
	public override void initFromXmlNode(GCXmlNode node)
	{
		this.isClickable = true;
		base.initFromXmlNode(node);
		
		m_panel = this.gameObject.AddComponent<UIPanel>();
		m_panel.alpha = 0f;
		
		depth += 2000;
	}
	
	public Vector3 LocalToScreen(Vector3 localCoordinate)
	{
		Vector3 worldPos = this.gameObject.transform.TransformPoint(localCoordinate);
		worldPos = this.viewport.camera.WorldToScreenPoint(worldPos);
		return worldPos;
	}
	
	public override void postInit()
	{
		base.postInit();
		
		this.ActiveEnabled = false;
		// The handler only unsubscribes itself, so the subscription lasts until the next scene
		// change request.
		Game.current.currentScene.onSceneChangeRequest += SubSceneDestroyOnSceneChange;
		
		this.subsceneGui = GuiManager.current.getGui("subscene_panel") as Gui_SubScene;
		
		//sets the viewport to be the rectangle of the subsceneGui
		this.viewport = NGUITools.AddChild<UIGameViewport>(this.gameObject);
		this.viewport.Top = this.subsceneGui.topLeft.transform;
		this.viewport.Bottom = this.subsceneGui.bottomRight.transform;
		
		
		//gives the viewport the source camera from the subsceneGui
		this.viewport.Width = 800;
		this.viewport.Height = 500;
		this.viewport.sourceCamera = NGUITools.FindInParents<Camera>(subsceneGui.gameObject);
		
		//main viewport
		this.viewport.camera.depth = 2;
		this.viewport.camera.orthographic = true;
		// An orthographic size is half the vertical view, so 250 spans 500 world units, matching
		// the Height of 500 set above.
		this.viewport.camera.orthographicSize = 250;
		this.viewport.camera.cullingMask = 1 << LayerMask.NameToLayer("Default");
	
		// Centers the viewport on the widget: a 400 by 200 widget puts it at (200, -100). The y is
		// negative because widget coordinates grow downward, as the y flip in getMouseCoordinate
		// shows.
		this.viewport.gameObject.transform.localPosition = new Vector3(
																	   this.size.x/2,
																	  -this.size.y/2,
																	   0f);
		
		UICameraAspect cameraAspect = this.viewport.gameObject.AddComponent<UICameraAspect>();
		
		
		//particle camera
		CopyCamera copyCamera;
		copyCamera = NGUITools.AddChild<CopyCamera>(this.gameObject);
		copyCamera.name = "SubsceneParticle Camera";
		copyCamera.CamToCopy = this.viewport.camera;
		
		// Renders only the SubsceneParticles layer after the main camera (depth 3 over 2) and
		// clears just the depth buffer, so particles draw over the subscene image.
		copyCamera.camera.cullingMask = 1 << LayerMask.NameToLayer("SubsceneParticles");
		copyCamera.camera.depth = 3;
		copyCamera.camera.clearFlags = CameraClearFlags.Depth;
		copyCamera.camera.orthographic = true;
		
		NGUITools.SetActiveChildren(this.gameObject, false);
	}
	
	private void SubSceneDestroyOnSceneChange(SceneTransitionData data)
	{
		Game.current.currentScene.onSceneChangeRequest -= SubSceneDestroyOnSceneChange;
	}
	
	public override void localUpdate (float deltaTime)
	{
		if (this.isActive)
		{
			base.localUpdate (deltaTime);
			
		}
	}
	
	
	/// <summary>
	/// Returns false and ignores locked when already shown. The panel GUI gets !locked.
	/// </summary>
	public virtual bool show(bool locked)
	{
		if (this.isActive == false)
		{
			this.isLocked = locked;
			this.subsceneGui.showSubscenePanel(!this.isLocked);
			this.isActive = true;
			this.ActiveEnabled = true;
			NGUITools.SetActiveChildren(this.gameObject, true);
			m_panel.alpha = 1f;
			return true;
		}
		return false;
	}
	
	public void setLocked(bool locked)
	{
		this.isLocked = locked;
		this.subsceneGui.showSubscenePanel(!this.isLocked);
	}
	
	/// <summary>
	/// Also clears isLocked, so the next show sets it afresh.
	/// </summary>
	public bool hide()
	{
		if (this.isActive == true)
		{
			this.subsceneGui.hideSubscenePanel();
			this.isActive = false;
			this.isLocked = false;
			this.ActiveEnabled = false;
			NGUITools.SetActiveChildren(this.gameObject, false);
			m_panel.alpha = 0f;
			return true;
		}
		return false;
	}
	
	public override string getMouseCursor(Point2D mouseLoc)
	{
		if (this.visible == true && this.ActiveEnabled == true && this.isActive == true)
		{
			Point2D transformedMouseLoc = this.getMouseCoordinate();
			// The hit rect is the widget's location and size in its parent's local space, which is
			// the same space getMouseCoordinate returns.
			if (transformedMouseLoc.isWithinRect(new Rect(location.x,location.y,size.x,size.y)) == true)
			{
				return base.getMouseCursor(transformedMouseLoc);
			}
		}
		return string.Empty;
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		if (this.visible == true && this.ActiveEnabled == true && this.isActive == true)
		{
			
			Point2D transformedMouseLoc = this.getMouseCoordinate();
			if (transformedMouseLoc.isWithinRect(new Rect(location.x,location.y,size.x,size.y)) == true)
			{
				return base.mouseDown(transformedMouseLoc);
			}
		}
		return false;
	}
	
	public override void mouseMove(Point2D mouseLoc)
	{
		if (this.visible == true && this.ActiveEnabled == true && this.isActive == true)
		{
			
			Point2D transformedMouseLoc = this.getMouseCoordinate();
			if (transformedMouseLoc.isWithinRect(new Rect(location.x,location.y,size.x,size.y)) == true)
			{
				base.mouseMove(transformedMouseLoc);
			}
		}
	}
	
	public override void mouseUp(Point2D mouseLoc)
	{
		
		if (this.visible == true && this.ActiveEnabled == true && this.isActive == true)
		{
			Point2D transformedMouseLoc = this.getMouseCoordinate();
			if (transformedMouseLoc.isWithinRect(new Rect(location.x,location.y,size.x,size.y)) == true)
			{
				base.mouseUp(transformedMouseLoc);
			}
		}
		
	}
	
	public override bool dropItem(Point2D dropLocation, InventoryItem item)
	{
		
		if (this.visible == true && this.ActiveEnabled == true && this.isActive == true)
		{
			Point2D transformedMouseLoc = this.getMouseCoordinate();
			if (transformedMouseLoc.isWithinRect(new Rect(location.x,location.y,size.x,size.y)) == true)
			{
				return base.dropItem(transformedMouseLoc,item);
			}
		}
		return false;
		
	}
	
	/// <summary>
	/// Uses the live Input.mousePosition, not the passed point. It converts screen to world through
	/// the viewport camera, then into the parent's local space, and negates y.
	/// </summary>
	public Point2D getMouseCoordinate()
	{
		Vector3 rawMousePos = this.viewport.camera.ScreenToWorldPoint(Input.mousePosition);
		Vector3 localMousePos = this.transform.parent.InverseTransformPoint(rawMousePos);
		return new Point2D(localMousePos.x,-localMousePos.y);
		
	}
}
