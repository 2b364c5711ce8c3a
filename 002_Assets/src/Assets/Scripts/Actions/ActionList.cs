using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// a typed list interface for GCActions instances with some
/// convenience functions to initialize lists of actions
/// on certain events (usually within the framework)
public class ActionList : List<GCAction>
{
	/// constructor
	///	<param name="xmlNode">the parent's xml node containing zero or many action nodes</param>
	///	<param name="scene">the scene that the parent belongs to</param>
	public ActionList(GCXmlNode node, Scene scene)
	{
		// Each child "action" node becomes one action, kept in document order. A node with no such
		// children gives an empty list.
		foreach (GCXmlNode actionNode in node.getChildren("action"))
		{
			GCAction instance = GCAction.instantiate(scene, actionNode);
			Add(instance);
		}
	}

	/// call GCAction::activate on each action in this collection
	public void activate()
	{
		// Actions run in the order they were added, which is their XML order.
		foreach (GCAction action in this) { action.activate(); }
	}

	/// call GCAction::activateQuiet on each action in this collection
	public void activateQuiet()
	{
		foreach (GCAction action in this) { action.activateQuiet(); }
	}

	/// call GCAction::postInit on each action in this collection
	public void postInit()
	{
		foreach (GCAction action in this) { action.postInit(); }
	}
}
