/*
 * Reads a camera position and an instant flag from XML. On activation, it hands both to the game
 * to move the camera.
 */
using UnityEngine;

public class Action_PanScene : GCAction
{
	private float cameraPos;
	private bool instantPan;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		// camera_position defaults to 0 and instant defaults to false when absent.
		cameraPos = GCTools.stringToFloat(node.getAttribute("camera_position", "0"));
		instantPan = GCTools.stringToBool(node.getAttribute("instant", "false"));
	}

	public override void activate()
	{
		Game.current.setCameraPosition(cameraPos, instantPan);
	}
}
