/*
 * Loads conversation XML nodes by id and plays conversations one at a time through a registered
 * speech GUI. startConversation and startThought both go through play, which shows the first line
 * or queues the conversation behind an active one. skipCurrent advances lines. When the last line
 * passes, it runs the conversation's script, raises onConversationEnded with the id, then starts
 * the next queued conversation. registerSpeechGui must run before anything plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class Service_Conversation : Service
{
	public StringEvent onConversationEnded;

	private Dictionary<string, GCXmlNode> conversationNodes = new Dictionary<string, GCXmlNode>();
	private List<Conversation> queue = new List<Conversation>();
	private Conversation currentConversation;
	private Gui_SpeechSystem speechGui;

	public Service_Conversation()
	{
		XmlFile file = new XmlFile("data/xml/conversations");
		if (file.status)
		{
			foreach (GCXmlNode node in file.root.getChildren("conversation"))
			{
				// A later node with the same id replaces an earlier one.
				conversationNodes[node.getAttribute("id")] = node;
			}
		}
		else
		{
			Debug.LogWarning("Conversations not found!");
		}
	}

	public bool IsConversationActive
	{
		get { return currentConversation != null; }
	}

	public void registerSpeechGui(Gui_SpeechSystem gui)
	{
		speechGui = gui;
	}

	public void startConversation(string id)
	{
		GCXmlNode node;
		if (!conversationNodes.TryGetValue(id, out node))
		{
			Debug.LogWarning("Conversation '" + id + "' not found!");
			return;
		}
		play(new Conversation(node));
	}

	public void startThought(string text, string portrait, Alignment portraitSide, string script, Point2D locationOffset, string speaker)
	{
		Conversation thought = new Conversation(script);
		thought.addLine(text, portrait, portraitSide, speaker);
		play(thought);
	}

	public void skipCurrent()
	{
		// Cuts the current speech before either the next line is shown or the conversation ends.
		speechGui.cutOutSpeech();
		if (currentConversation.next())
		{
			showLine();
			return;
		}
		Conversation ended = currentConversation;
		currentConversation = null;
		// Only thoughts carry a script; conversations built from XML leave it null.
		if (!string.IsNullOrEmpty(ended.script))
		{
			Service.get<Service_Scripting>().runScript(ended.script);
		}
		// Only XML-built conversations have an id, so thoughts never raise this event.
		if (ended.id != null && onConversationEnded != null)
		{
			onConversationEnded(ended.id);
		}
		// Rechecked because the script or the ended handler may have started a new conversation
		// through play, which would then be current.
		if (currentConversation == null && queue.Count > 0)
		{
			currentConversation = queue[0];
			queue.RemoveAt(0);
			showLine();
		}
	}

	private void play(Conversation conversation)
	{
		if (currentConversation != null)
		{
			queue.Add(conversation);
			return;
		}
		currentConversation = conversation;
		showLine();
	}

	private void showLine()
	{
		Conversation.Line line = currentConversation.current;
		speechGui.speech(line.text, line.portrait, line.portraitSide, line.speaker);
	}
}
