/*
 * Reads help box settings from XML, then on activation resolves an optional scene widget and an
 * optional gui object as anchors and queues one box with the help box service. The gui target
 * takes three forms: "getitem:window.item" asks an ItemWindow for an item object, "gui.child"
 * searches the gui's transform tree for a named child, and a plain name uses the gui's own object.
 * Any gui target whose window, gui or child cannot be found returns early, so no box is queued.
 */
using UnityEngine;

/// <summary>
/// Action to display text in a helpbox on the screen
/// </summary>
public class Action_HelpBox : GCAction
{
	/// data for the helpbox
	private string text;
	private Point2D location;
	private Point2D size;
	private bool modal;
	private bool exclusive;

	public Point2D arrowOffset = new Point2D(0,0);
	public float arrowAngle = 0.0f;
	public float arrowRange = 0.0f;
	public bool arrowVisible = false;
	private bool positionToScreen = false;

	private string targetWidget;
	private string targetGui;
	private string targetItem;
	private Alignment side;
	private string script;

	private Service_HelpBox helpSvc = Service.get<Service_HelpBox>();
	
	/// constructor
	public Action_HelpBox()
	{				
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// Location becomes 0,0 and size 320,320 when these attributes are absent.
		location = new Point2D(node.getAttribute("location", "0,0"));
		size = new Point2D(node.getAttribute("size", "320,320"));
		targetWidget = node.getAttribute("widget");
		targetGui = node.getAttribute("gui");
		targetItem = node.getAttribute("item");
		text = node.getAttribute("text");
		script = node.getAttribute("script");
		modal = GCTools.stringToBool(node.getAttribute("modal"), false);
		exclusive = GCTools.stringToBool(node.getAttribute("exclusive"), false);
		arrowOffset = GCTools.csvToPoint(node.getAttribute("arrow_offset", "0,0"));
		arrowAngle = GCTools.stringToFloat(node.getAttribute("arrow_angle"), 0f);
		// The range is read from the "arrow_radius" attribute.
		arrowRange = GCTools.stringToFloat(node.getAttribute("arrow_radius"), 0f);
		arrowVisible = GCTools.stringToBool(node.getAttribute("arrow_visible"), false);
		positionToScreen = GCTools.stringToBool(node.getAttribute("positionToScreen"), false);
	}

	override public void activate()
	{
		base.activate();

		{
			Widget target = null;
			GameObject guiObj = null;

			if (!string.IsNullOrEmpty(targetWidget))
			{
				// The widget is looked up in Game.current.currentScene, not the scene this action
				// was initialized with.
				target = Game.current.currentScene.getChild(targetWidget);
			}

			if (!string.IsNullOrEmpty(targetGui))
			{
				if(targetGui.Contains("getitem:"))
				{
					string itemGui = targetGui.Replace("getitem:", string.Empty);
					// For "getitem:bag.key", the prefix is stripped to give "bag.key", then "bag"
					// names the window and "key" the item.
					ItemWindow win = GuiManager.current.getGui(itemGui.Substring(0, itemGui.IndexOf("."))) as ItemWindow;
					if (win == null)
					{
						return;
					}
					guiObj = win.GetItem(itemGui.Substring(itemGui.LastIndexOf(".")+1));
				}
				else
				{
	       			 // find the gui, and accept that it may not be found (helpboxes try to target UTG items that arent on all planets, so this happens a lot!)
	       			Gui go;
	       			if (targetGui.Contains("."))
	       			{
	       				// The gui name is the text before the first dot and the child name the
	       				// text after the last dot, so "menu.panel.button" searches gui "menu" for
	       				// child "button".
	       				go = GuiManager.current.getGui(targetGui.Substring(0, targetGui.IndexOf(".")));
						if (go != null)
						{
	        				 // then find the child by name
							Transform tr = GCTools.FindTransform(go.transform, targetGui.Substring(targetGui.LastIndexOf(".") + 1));
	       					 if (tr == null)
							{
		       					Debug.LogWarning("Couldn't find '" + targetGui.Substring(targetGui.LastIndexOf(".") + 1) + "' as child of '" + targetGui.Substring(0, targetGui.IndexOf(".")) + "'.");
								return;
							}

							guiObj = tr.gameObject;
						}
						else
						{
							return;
						}
	       			}
	       			else
					{
						go = GuiManager.current.getGui(targetGui);
						if (go != null)
						{
							guiObj = go.gameObject;
						}
						else
						{
							return;
						}
					}
				}
	       	}

			helpSvc.queueHelpBox(new QueuedBox(text, modal, location, size, target, guiObj, targetItem, script, arrowOffset, arrowAngle, arrowRange, arrowVisible, exclusive, positionToScreen));
		}
	}
}
