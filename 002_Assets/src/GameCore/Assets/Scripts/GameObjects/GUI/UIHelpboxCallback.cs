using UnityEngine;

/// <summary>
/// Gui_HelpBox adds this to target buttons of modal boxes. It reports one trigger to the help box,
/// then disables itself until re-enabled.
/// </summary>
public class UIHelpboxCallback : MonoBehaviour
{
	// required references
	public Gui_HelpBox	helpBox;
	public GameObject	objectToSend;

	// optional trigger type
	public Trigger		trigger;

	private bool mStarted = false;
	private bool mHighlighted = false;

	/// <summary>
	/// Script initialization
	/// </summary>
	private void Start ()
	{
		// Without a GuiManager, mStarted stays false and Send retries Start on each trigger.
		if(GuiManager.current == null) 
		{
			return;
		}
		if(objectToSend == null) 
		{
			objectToSend = gameObject;
		}
		if(helpBox == null) 
		{
			helpBox = GuiManager.current.getGui("help_box") as Gui_HelpBox;
		}
		if(helpBox != null) 
		{
			mStarted = true;
		}
	}

	/// <summary>
	/// Script enabled.
	/// </summary>
	private void OnEnable ()
	{
		// When re-enabled while highlighted, the current hover state is sent again so the over and
		// out triggers match the pointer.
		if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject));
	}

	public enum Trigger
	{
		/// <summary>
		/// OnClick is the default value, and Gui_HelpBox never sets trigger, so its callbacks fire
		/// on click.
		/// </summary>
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	/// <summary>
	/// Called when the mouse hovers over the collider.
	/// </summary>

	private void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))
			Send();
			mHighlighted = isOver;
		}
	}

	/// <summary>
	/// Called when the mouse is pressed over the collider.
	/// </summary>

	private void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed  && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
			Send();
		}
	}

	/// <summary>
	/// Called when the mouse is clicked over the collider.
	/// </summary>

	private void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	/// <summary>
	/// Called when the mouse is double-clicked over the collider.
	/// </summary>

	private void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	/// <summary>
	/// Tell the help box that its target was clicked.
	/// </summary>

	private void Send ()
	{
		if (!mStarted) Start();
		if (helpBox == null) return;
		if (objectToSend == null) return;

		helpBox.onTargetClicked(objectToSend);
		// One send per enable. Gui_HelpBox re-enables the callback on the next modal show.
		enabled = false;
	}
}
