/*
 * Each run finds a GameObject by its "target" name and moves its transform to the layer named in
 * "layer", and a name that finds nothing changes nothing.
 */
using UnityEngine;

public class Action_ChangeLayer : GCAction
{
	/// layer to change to
	private string newLayer;
	private string target;

	public Action_ChangeLayer()
	{	
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		newLayer = node.getAttribute("layer");
		target = node.getAttribute("target");
	}
	
	/// run action
	public override void activate()
	{
		GameObject go = GameObject.Find(target);
		if (go != null)
		{
			GCTools.MoveToLayer(go.transform, LayerMask.NameToLayer(newLayer));
		}
	}
	
}
