using UnityEngine;

/// <summary>
/// Action to open a Gui window
/// </summary>
public class Action_OpenGuiWindow : GCAction
{
	/// gui to open
	private string gui = string.Empty;

	/// constructor
	public Action_OpenGuiWindow()
	{
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		gui = node.getAttribute("gui");
	}

	/// run action
	public override void activate()
	{
		Gui g = GuiManager.current.getGui(gui);
		if (g != null)
		{
			// Only GuiWindow guis are opened. Other guis and missing guis are just logged.
			if (g is GuiWindow)
			{
				((GuiWindow)g).Open();
			}
			else
			{
				Debug.Log("target gui '"+gui+"' does not implement the GuiWindow interface.");
			}
		}
		else
		{
			Debug.Log("Can't find target gui '"+gui+"'.");
		}
	}
}
