/*
 * Reads the script nodes from data/xml/global_scripts by id when constructed. The first runScript
 * for an id builds a Script against the scene current at that moment, and every later call replays
 * that same Script. Every built script is updated each frame. A scene change cleans up and forgets
 * the built scripts, so the next runScript rebuilds from the kept nodes against the new scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Service_GlobalScripting : Service
{
	private Dictionary<string, GCXmlNode> scriptNodes = new Dictionary<string, GCXmlNode>();
	private Dictionary<string, Script> scripts = new Dictionary<string, Script>();

	public Service_GlobalScripting()
	{
		XmlFile file = new XmlFile("data/xml/global_scripts");
		if (file.status)
		{
			foreach (GCXmlNode node in file.root.getChildren("script"))
			{
				// A later node with the same id replaces an earlier one.
				scriptNodes[node.getAttribute("id")] = node;
			}
		}
		else
		{
			Debug.LogWarning("Global scripts not found!");
		}
	}

	public void runScript(string id)
	{
		Script script;
		if (!scripts.TryGetValue(id, out script))
		{
			GCXmlNode node;
			if (!scriptNodes.TryGetValue(id, out node))
			{
				// An id with no node is ignored without any warning.
				return;
			}
			script = new Script(node, Game.current.currentScene);
			scripts.Add(id, script);
		}
		script.play();
	}

	public override void update(float deltaTime)
	{
		// Loops over a copy, because an update that runs another script adds to the dictionary,
		// and changing a dictionary while enumerating it would throw.
		foreach (Script script in new List<Script>(scripts.Values))
		{
			script.update(deltaTime);
		}
	}

	public override void sceneChange()
	{
		foreach (Script script in scripts.Values)
		{
			script.cleanUp();
		}
		scripts.Clear();
	}
}
