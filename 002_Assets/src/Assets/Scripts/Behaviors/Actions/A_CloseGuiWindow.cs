using UnityEngine;

/// <summary>
/// Action to close a Gui window
/// </summary>
public class Action_CloseGuiWindow : GCAction
{
	/// gui to close
	private string gui = string.Empty;

	/// constructor
	public Action_CloseGuiWindow()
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
			// Only GuiWindow guis are closed. Other guis and missing guis are just logged.
			if (g is GuiWindow)
			{
				((GuiWindow)g).Close();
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
