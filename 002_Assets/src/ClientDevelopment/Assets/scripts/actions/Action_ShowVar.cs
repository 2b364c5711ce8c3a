/*
 * When activated, writes a variable's id and its current value from the variables service to the
 * Unity debug log.
 */
using UnityEngine;

public class Action_ShowVar : GCAction
{
	private string varID;
	
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		varID = node.getAttribute("var");
	}

	public override void activate()
	{
		base.activate();
		Debug.Log(varID + " = " + Service.get<Service_Variables>().get(varID));
	}
}
