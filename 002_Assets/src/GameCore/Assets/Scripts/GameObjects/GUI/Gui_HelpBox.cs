/*
 * Runs tutorial help boxes. The showHelp coroutine waits until the queued box's target GUI or
 * widget is active, then sets the dialogue text and asks the dialogue box to call OnHelpVisible
 * once shown. OnHelpVisible lifts the target widget, GUI object or inventory item onto a visible
 * layer, gives it its own UIPanel if needed, shows the darkener and arrow, and takes exclusivity.
 * While busy, localUpdate keeps the dialogue positioned next to the target each frame. Close asks
 * Service_HelpBox to dismiss, and HelpBoxDismissed then restores layers, panels and listeners and
 * runs the box's script.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Gui_HelpBox : Gui
{
	// Dialog box
	public Gui_DialogueBox DialogueBox;

	/// <summary>
	/// Looked up in LocalStart, and again in OnHelpVisible if still null.
	/// </summary>
	private Gui_InventoryBar inventory = null;

	// visual object linked to userObject
	public GameObject darkener;
	public Gui_HelpArrow helpArrow;
	public GameObject ColliderObject; // This is currently basically wrapped into a helper inside the Gui_DialogueBox
    public GameObject RearCollider;   // Colliders bringing focus to already ovedrlayed ui elements behind the helpbox
    public GameObject PositioningObject;

	public GameObject TargetGui = null;    // the gui object
    public Widget TargetWidget = null; // the object we want to draw on top of our SA overlay
	public GameObject TargetItem = null; // the inventory item to show while this message IS visible

	/// <summary>
	/// Whichever object OnHelpVisible last chose as its main target. HelpBoxDismissed restores its
	/// layer and then clears it.
	/// </summary>
	private GameObject	targetGameObject; // cached target object

	private Camera	m_helpCam; // Camera to use as a basis for the helpbox

    // used for positioning objects on the screen
    private Vector3 oldPosition;
    private Transform oldParent;
    /// <summary>
    /// Layers saved before the targets are moved, and put back in HelpBoxDismissed.
    /// </summary>
    private int oldWidgetLayer;
    private int oldGuiLayer;
    /// <summary>
    /// Set only when OnHelpVisible added the UIPanel itself, so dismissal removes panels it created
    /// and leaves pre-existing ones.
    /// </summary>
    private bool removePanel = false;
    private bool removeWidgetPanel = false;

    private bool debug = false;

	/// <summary>
	/// Set by showHelp and read by OnHelpVisible, localUpdate, UpdatePositioning and
	/// HelpBoxDismissed.
	/// </summary>
	private QueuedBox queuedbox = null;
    /// <summary>
    /// True from the end of OnHelpVisible until HelpBoxDismissed; localUpdate and UpdatePositioning
    /// act only while it is set.
    /// </summary>
    public bool busy = false;

    private Service_HelpBox helpSvc = Service.get<Service_HelpBox>();
    private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public override void LocalStart()
	{
		base.LocalStart();
		inventory = GuiManager.current.getGui("inventory") as Gui_InventoryBar;

		NGUITools.SetActive(helpArrow.gameObject, false);
		NGUITools.SetActive(darkener.gameObject, false);
		NGUITools.SetActive(ColliderObject, false);
        NGUITools.SetActive(RearCollider, false);

		// localUpdate uses this camera to turn clamped viewport coordinates back into world
		// positions for the dialogue.
		m_helpCam = NGUITools.FindCameraForLayer(this.gameObject.layer);
	}

	public void onTargetClicked(GameObject clickedObject)
	{
		if (TargetItem != null && TargetWidget != null)
		{
			return; // we exempt any running anim objects from being clicked through, as they're only pretending to be animating
		}

		// Only one target kind is checked, in the order GUI, widget, item. With TargetGui set, a
		// click on the widget or item is ignored. Widget clicks also send mouseUp to the game
		// before closing.
		if (TargetGui != null)
		{
			if (TargetGui == clickedObject)
			{
				this.Close();
			}
		}
		else if (TargetWidget != null)
		{
			if (TargetWidget.gameObject == clickedObject)
			{
				Game.current.mouseUp();
				this.Close();
			}
		}
		else
		{
			if (TargetItem == clickedObject)
			{
				this.Close();
			}
		}
	}

	public void onItemUsed()
	{
		// Only when both an item and a widget are targeted does this dismiss, and only if the item
		// held by Gui_Dragger is the target item.
		if (TargetItem != null && TargetWidget != null)
		{
			// in this case, we accept any usage of the item as a dismissal
			if (inventory.GetItem(Gui_Dragger.instance.Item.name) == TargetItem)
			{
				this.Close();
			}
		}
	}

	// queue up the dialog and wait, if necessary, for it to be showable
    public IEnumerator showHelp(QueuedBox qb)
	{
        // Stored before the waits. Each loop yields one frame per check and has no timeout, so a
        // target that never activates keeps this coroutine suspended.
        queuedbox = qb;

        if (qb.TargetGui != null)
        {
            while (!NGUITools.GetActive(qb.TargetGui))
            {
                yield return null;
            }
        }
        if (qb.TargetWidget != null)
        {
            while (!NGUITools.GetActive(qb.TargetWidget.gameObject))
            {
                yield return null;
            }
        }

		// The dialogue's line width comes from the box's size.x, truncated to an int.
		DialogueBox.textLabel.lineWidth = (int)qb.size.x;

        TargetGui = qb.TargetGui;
        TargetWidget = qb.TargetWidget;
        // OnHelpVisible on this gameObject is named as the callback for when the dialogue is
        // shown. TargetItem is resolved only there.
        DialogueBox.NewDialogue(Localization.Localize(qb.text), string.Empty, string.Empty, Alignment.NONE, "OnHelpVisible", this.gameObject);
	}

	// this function is called when we're actually showing the message
	public void OnHelpVisible()
	{
		// Exclusivity is taken only once the box is visible, and released at the end of
		// HelpBoxDismissed.
		exclusivity.request(this);

		if (helpArrow != null)
        {
            if (!queuedbox.arrowVisible)
            {
                NGUITools.SetActive(helpArrow.gameObject, false);
            }
            else
            {
                // The arrow points at the widget's graphic when it has one, else at the widget,
                // else at the GUI object. With no widget or GUI target, it is hidden even when
                // arrowVisible is set.
                Vector3 offsetVector = new Vector3(queuedbox.arrowOffset.x, queuedbox.arrowOffset.y, 0);

                if (TargetWidget != null)
                {
                    if (TargetWidget.graphic != null)
                    {
                        helpArrow.Initialize(TargetWidget.graphic.gameObject, queuedbox.arrowAngle, queuedbox.arrowRange, offsetVector);
                    }
                    else
                    {
                        helpArrow.Initialize(TargetWidget.gameObject, queuedbox.arrowAngle, queuedbox.arrowRange, offsetVector);
                    }
                }
                else if (TargetGui != null)
                {
                    helpArrow.Initialize(TargetGui, queuedbox.arrowAngle, queuedbox.arrowRange, offsetVector, true);
                }
                else
                {
                    NGUITools.SetActive(helpArrow.gameObject, false);
                }
            }
        }

        // A modal box hides the continue button and the collider, so dismissal has to come from
        // the target, for example through the button callbacks added below.
        NGUITools.SetActive(DialogueBox.ContinueButton.gameObject, !queuedbox.modal);
		NGUITools.SetActive(ColliderObject, !queuedbox.modal);

        // This moves the target widget to the higher layer and skips this game objects settings above below
        if (TargetWidget != null)
        {
            oldWidgetLayer = TargetWidget.gameObject.layer;
            NGUITools.SetActive(darkener, true);

            // RearCollider forwards press and hover to Main's delegates while a widget is
            // highlighted. HelpBoxDismissed removes the same delegates, so additions and removals
            // must stay paired or handlers pile up.
            if (!NGUITools.GetActive(RearCollider))
            {
                NGUITools.SetActive(RearCollider, true);
            }
            
            
            // set up the rearcollider instead
            UIEventListener listener = UIEventListener.Get(RearCollider);
            listener.onPress += Main.instance.OnPressDelegate;
            listener.onHover += Main.instance.OnHoverDelegate;

            // A widget moves to the LayeringCam layer, whereas GUI and item targets move to this
            // object's layer.
            GCTools.MoveToLayer(TargetWidget.gameObject.transform, LayerMask.NameToLayer("LayeringCam"));

            UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(TargetWidget.gameObject);

            // A UIPanel is added only if the widget has none, copying sortByDepth from the nearest
            // parent panel. removeWidgetPanel marks it for removal later.
            UIPanel selfPanel = TargetWidget.gameObject.GetComponent<UIPanel>();
            if (selfPanel == null)
            {
                selfPanel = TargetWidget.gameObject.AddComponent<UIPanel>();
                selfPanel.sortByDepth = parentPanel.sortByDepth;

                removeWidgetPanel = true;
            }
            
            NGUITools.MarkParentAsChanged(TargetWidget.gameObject);

            exclusivity.request(TargetWidget);
            targetGameObject = TargetWidget.gameObject;
        }

        if (inventory == null)
        {
            inventory = GuiManager.current.getGui("inventory") as Gui_InventoryBar;
        }

		// obj_pendulum maps to the inventory child transform named Pendulum; every other name goes
		// through inventory.GetItem.
		if(queuedbox.TargetItem == "obj_pendulum")
		{
			TargetItem = GCTools.FindTransform(inventory.transform, "Pendulum").gameObject;
		}
        else
		{
			TargetItem = inventory.GetItem(queuedbox.TargetItem);
		}


        // An item target takes precedence over TargetGui, and over a widget stored above, as
        // targetGameObject, and the main inventory bar is shown for it. The widget is restored
        // separately through TargetWidget.
        if (TargetGui != null || TargetItem != null)
        {
            // Layers 
            if (TargetItem != null)
            {
                targetGameObject = TargetItem;
                inventory.ShowMainBar();
            }
            else
            {
                targetGameObject = TargetGui;
            }
            // oldGuiLayer is captured from the chosen object just before it is moved.
            oldGuiLayer = targetGameObject.layer;
            GCTools.MoveToLayer(targetGameObject.transform, gameObject.layer);
            
            // Panels
            UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(targetGameObject.gameObject);

            UIPanel selfPanel = targetGameObject.GetComponent<UIPanel>();
            if (selfPanel == null)
            {
                selfPanel = targetGameObject.AddComponent<UIPanel>();
                selfPanel.sortByDepth = parentPanel.sortByDepth;

                removePanel = true;
            }
            NGUITools.MarkParentAsChanged(targetGameObject);

			// For modal boxes on a GUI target, each child UIButton gets a UIHelpboxCallback that
			// sends the GUI object, or has its existing callback re-enabled. With the default
			// OnClick trigger, such a callback calls onTargetClicked and then disables itself.
			if(queuedbox.modal && targetGameObject != TargetItem) 
			{
                UIButton[] buttons = targetGameObject.GetComponentsInChildren<UIButton>();
                for (int i = 0; i < buttons.Length; i++) 
				{
					UIHelpboxCallback cb = buttons[i].GetComponent<UIHelpboxCallback>();
					if(cb == null) 
					{
						cb = buttons[i].gameObject.AddComponent<UIHelpboxCallback>();
						cb.objectToSend = targetGameObject;
					} 
					else 
					{
						cb.enabled = true;
					}
				}
			}

            // Nothing to do other than make it visible if it's a gui object
            Transform darkeningTransform = GCTools.FindTransform(targetGameObject.transform, "TutorialBG");
            if (darkeningTransform != null)
            {
                NGUITools.SetActive(darkeningTransform.gameObject, true);
            }

			NGUITools.SetActive(darkener, true);
        }

        // PositioningObject is the chosen target, or null if there is none. localUpdate uses it to
        // decide between target-relative and fixed positioning.
        PositioningObject = targetGameObject;
        busy = true;
    }

    /// <summary>
    /// Ignored unless a box is showing. The offset replaces the box's location and is then applied
    /// relative to positionObject.
    /// </summary>
    public void UpdatePositioning(GameObject positionObject, Point2D offset)
    {
        if (this.queuedbox != null && this.busy)
        {
            this.PositioningObject = positionObject;
            this.queuedbox.location = offset;
        }
    }

    protected override void localUpdate()
    {
        base.localUpdate();
        if (this.busy && this.queuedbox != null)
        {
            // Check for type of positioning to do
            if (this.PositioningObject != null && !this.queuedbox.positionToScreen)
            {
                // The target point, which is its position plus the location offset, taken in the
                // parent's space when parented, is projected by the target layer's camera and
                // normalised to a 0..1 viewport range. m_helpCam then maps it back to world space,
                // so the box follows the target across cameras and stays on screen. On a 1024-wide
                // screen, an x of 1280 gives 1.25, clamped to 1, which is the right edge.
                Transform _diaTransform = this.DialogueBox.transform;
                float _z = _diaTransform.localPosition.z;
                Camera _posCamera = NGUITools.FindCameraForLayer(PositioningObject.layer);

                Vector3 objectTransformPosition;
                if (PositioningObject.transform.parent == null)
                {
                    objectTransformPosition = PositioningObject.transform.position + new Vector3(this.queuedbox.location.x, this.queuedbox.location.y);
                }
                else
                {
                    objectTransformPosition = PositioningObject.transform.parent.TransformPoint(PositioningObject.transform.localPosition + new Vector3(this.queuedbox.location.x, this.queuedbox.location.y));
                }

                Vector3 targetVector = _posCamera.WorldToScreenPoint(objectTransformPosition);

                targetVector.x = Mathf.Clamp01(targetVector.x / Screen.width);
                targetVector.y = Mathf.Clamp01(targetVector.y / Screen.height);

                targetVector = m_helpCam.ViewportToWorldPoint(targetVector);

                _diaTransform.position = targetVector;

                // Make sure our positioning is correct
                Vector3 sendToPosition = _diaTransform.localPosition;
                // Local x and y are rounded to whole units and the original z is restored, so the
                // box keeps its depth after being placed by world position.
                sendToPosition.x = Mathf.Round(sendToPosition.x);
                sendToPosition.y = Mathf.Round(sendToPosition.y);
                sendToPosition.z = _z;
                _diaTransform.localPosition = sendToPosition;
                
                this.debug = false;
            }
            else
            {
                // Just set the position as expected and allow for a moved object
                this.DialogueBox.transform.localPosition = new Vector3(this.queuedbox.location.x, this.queuedbox.location.y, this.DialogueBox.transform.localPosition.z);
            }

            if (this.queuedbox.arrowVisible)
            {
                this.helpArrow.UpdatePosition();
            }
        }
    }

	// Continue clicked message
	public void Close()
	{
        // Hover is switched off for this object before the service is asked to dismiss.
        Main.instance.OnHoverDelegate(this.gameObject, false);
        helpSvc.dismissHelpBox();
	}

	// hide ourselves - called from the service upon get the signal that the user has dismissed us
	public void HelpBoxDismissed()
	{
        busy = false;
        // Only targetGameObject is restored here; the widget, if any, is handled in the next block
        // with its own saved layer.
        if (TargetGui != null || TargetItem != null)
        {
            GCTools.MoveToLayer(targetGameObject.transform, oldGuiLayer);
            if (removePanel)
            {
                NGUITools.Destroy(targetGameObject.GetComponent<UIPanel>());
                removePanel = false;
            }

			UIHelpboxCallback cb = targetGameObject.GetComponent<UIHelpboxCallback>();
			if(cb != null) 
			{
				NGUITools.Destroy(cb);
			}

            // Nothing to do other than make it visible if it's a gui object
            Transform darkeningTransform = GCTools.FindTransform(targetGameObject.transform, "TutorialBG");
            if (darkeningTransform != null)
            {
                NGUITools.SetActive(darkeningTransform.gameObject, false);
            }
            TargetItem = null;
            TargetGui = null;
        }

        if (TargetWidget != null)
        {
            GCTools.MoveToLayer(TargetWidget.transform, oldWidgetLayer); // Put it back!
            if (removeWidgetPanel)
            {
                NGUITools.Destroy(TargetWidget.gameObject.GetComponent<UIPanel>());
                removeWidgetPanel = false;
            }

            UIEventListener listener = UIEventListener.Get(RearCollider);
            listener.onPress -= Main.instance.OnPressDelegate;
            listener.onHover -= Main.instance.OnHoverDelegate;

            NGUITools.SetActive(RearCollider, false);
            
            exclusivity.drop(TargetWidget);
            TargetWidget = null;
        }

        // The box's script runs through scene scripting only when the current scene defines it,
        // and always through global scripting.
        if (!String.IsNullOrEmpty(queuedbox.script))
        {
            if (Game.current.currentScene.scriptExists(queuedbox.script))
            {
                Service.get<Service_Scripting>().runScript(queuedbox.script);
            }
            Service.get<Service_GlobalScripting>().runScript(queuedbox.script);
        }

		targetGameObject = null;

		if (darkener != null)
		{
			NGUITools.SetActive(darkener, false);
		}
		if (helpArrow != null)
		{
			NGUITools.SetActive(helpArrow.gameObject, false);
		}
		if (ColliderObject != null)
		{
			NGUITools.SetActive(ColliderObject, false);
		}
        DialogueBox.Close();

        // Exclusivity is dropped and the service notified last, after all visual cleanup.
        exclusivity.drop(this);
        helpSvc.helpBoxClosed();
	}
}
