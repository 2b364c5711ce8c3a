/*
 * Opens the named tab on a shop window when the chosen NGUI event fires on this object. Each
 * handler checks that the component is enabled and that trigger matches, then Send calls
 * target.openTab. tabName defaults to the object's name at Start.
 */
using UnityEngine;

public class Gui_OpenTab : MonoBehaviour
{
	/// Shop window whose tab will be opened.
	
	public Gui_ShopWindow target;
	
	/// Name of the tab to open.
	public string tabName;
	
	/// Which action will open the tab.
	public enum Trigger : int
	{
		OnClick = 0,
		OnMouseOver = 1,
		OnMouseOut = 2,
		OnPress = 3,
		OnRelease = 4,
		OnDoubleClick = 5,
	}
	
	public Trigger trigger = Trigger.OnClick;
	
	public bool includeChildren = false;
	
	bool mStarted = false;
	bool mHighlighted = false;
	
	void Start ()
	{
		mStarted = true;
		if (string.IsNullOrEmpty(tabName)) tabName = gameObject.name;
	}
	
	/// <summary>
	/// Hover events are ignored while disabled, so on re-enable the current highlight is replayed;
	/// this can fire OnMouseOut if the pointer left in the meantime.
	/// </summary>
	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }
	
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				Send();
			}
			mHighlighted = isOver;
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease))
			{
				Send();
			}
		}
	}
	
	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick)
		{
			Send();
		}
	}
	
	void Send ()
	{
		if (string.IsNullOrEmpty(tabName)) return;
	
		if (target == null) return;
		
		target.openTab(tabName);
		return;
	}
}
