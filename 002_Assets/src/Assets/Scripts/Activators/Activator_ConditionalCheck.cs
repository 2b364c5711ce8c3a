/*
 * Fires when its conditions hold, checking every frame, but only once per variable change: after
 * firing it waits until the variables service reports any change before it may fire again.
 */
using UnityEngine;

public class Activator_ConditionalCheck : Activator
{
	private Service_Variables variables = Service.get<Service_Variables>();
	private bool canCheckAgain = true;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		variables.varChanged += checkOurVariables;
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		
		if (validateActivation() && canCheckAgain) 
		{
			activate();
			canCheckAgain = false;
		}
		
		
	}
	
	public void checkOurVariables(string varname, int value)
	{
		canCheckAgain = true;
	}
	
	private void OnDestroy()
	{
		variables.varChanged -= checkOurVariables;	
	}
}
