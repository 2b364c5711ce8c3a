/*
 * Looks up the service named by its service attribute at set-up. It fires when the static
 * serviceActivated event reports that same service instance, and it unsubscribes on destroy.
 */
using System;
using UnityEngine;

public class Activator_ServiceActivated : Activator
{
	private Service service;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		service = Service.get(node.getAttribute("service"));		
		
		Service.serviceActivated += Service_serviceActivated;
	}
	
	private void OnDestroy()
	{
		Service.serviceActivated -= Service_serviceActivated;
	}
	
	private void Service_serviceActivated(Service service)
	{
		if (service == this.service)
			activate();
	}
}
