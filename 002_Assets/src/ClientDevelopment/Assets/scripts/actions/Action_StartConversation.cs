/*
 * Starts the conversation named by the conversation attribute through the conversation service on
 * each activation.
 */
using UnityEngine;

public class Action_StartConversation : GCAction
{
	private string convoID;
	private Service_Conversation convSvc = Service.get<Service_Conversation>();

	public override void activate()
	{
		convSvc.startConversation(convoID);
	}

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		convoID = node.getAttribute("conversation");
	}
}
