/*
 * Carries the settings for one help box waiting in Service_HelpBox's queue. It holds text,
 * modality, placement, target widget, GUI or item, a script, arrow settings and two flags.
 */
using UnityEngine;

public class QueuedBox
{
	public string text;
	public bool modal;
	public Point2D location;
	public Point2D size;
	public Widget TargetWidget;
	public GameObject TargetGui;
	public string TargetItem;
	public string script;
	public Point2D arrowOffset;
	public float arrowAngle;
	public float arrowRange;
	public bool arrowVisible;
	public bool exclusive;
	public bool positionToScreen;

	/// <summary>
	/// Takes fourteen values in field order and stores each as given. Null targets or empty text
	/// pass through unchanged.
	/// </summary>
	public QueuedBox(string text, bool modal, Point2D location, Point2D size, Widget targetWidget, GameObject targetGui, string targetItem, string script, Point2D arrowOffset, float arrowAngle, float arrowRange, bool arrowVisible, bool exclusive, bool positionToScreen)
	{
		this.text = text;
		this.modal = modal;
		this.location = location;
		this.size = size;
		TargetWidget = targetWidget;
		TargetGui = targetGui;
		TargetItem = targetItem;
		this.script = script;
		this.arrowOffset = arrowOffset;
		this.arrowAngle = arrowAngle;
		this.arrowRange = arrowRange;
		this.arrowVisible = arrowVisible;
		this.exclusive = exclusive;
		this.positionToScreen = positionToScreen;
	}
}
