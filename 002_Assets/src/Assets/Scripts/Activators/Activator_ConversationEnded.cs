/*
 * Fires when the conversation service reports an ended conversation matching the conversation
 * attribute, or any conversation when that attribute is empty; it subscribes in postInit and
 * unsubscribes on destroy.
 */
using UnityEngine;



public class Activator_ConversationEnded : Activator
{
	private string conIDToWaitFor;
	
	private Service_Conversation convSvc = Service.get<Service_Conversation>();
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
			
		conIDToWaitFor = node.getAttribute("conversation");
	}
	
	public override void postInit()
	{
		base.postInit();
		convSvc.onConversationEnded += onConversationEnded;
	}
	
	private void OnDestroy()
	{
		convSvc.onConversationEnded -= onConversationEnded;
	}
	
	private void onConversationEnded(string conID)
	{
		if (conIDToWaitFor == string.Empty || 
			conID == conIDToWaitFor)
		{
			activate();
		}
	}
}
