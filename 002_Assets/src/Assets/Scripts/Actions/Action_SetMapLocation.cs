/// <summary>
/// Stores a scene id from "sceneID" and, when run, opens the "map" gui to that scene.
/// </summary>
public class Action_SetMapLocation : GCAction
{

	private string sceneID;

    /// constructor
	public Action_SetMapLocation()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		sceneID = node.getAttribute("sceneID");
	}

	/// run action
	public override void activate()
	{
		Gui_MapScreen g = (Gui_MapScreen)GuiManager.current.getGui("map");
		
		// When getGui returns null, the action does nothing.
		if (g != null)
		{
			g.OpenToScene(sceneID);
		}
	}

}
