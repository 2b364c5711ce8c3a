/*
 * Keeps two most-recent-wins stacks, one of Gui and one of Widget. A request moves its entry to
 * the top, a drop removes it wherever it sits, and the current entry is the last one requested
 * that is still held.
 */
using System.Collections.Generic;

public class Service_Exclusivity : Service
{
	private List<Gui> guis = new List<Gui>();
	private List<Widget> widgets = new List<Widget>();

	public void request(Gui gui)
	{
		// Removing first keeps each entry in the list only once, so requesting A, then B, then A
		// again makes A current with B beneath it.
		guis.Remove(gui);
		guis.Add(gui);
	}

	public void request(Widget widget)
	{
		widgets.Remove(widget);
		widgets.Add(widget);
	}

	public void drop(Gui gui)
	{
		guis.Remove(gui);
	}

	public void drop(Widget widget)
	{
		widgets.Remove(widget);
	}

	public Gui getCurrent()
	{
		return guis.Count > 0 ? guis[guis.Count - 1] : null;
	}

	public Widget getCurrentWidget()
	{
		return widgets.Count > 0 ? widgets[widgets.Count - 1] : null;
	}

	public override void sceneChange()
	{
		// Only the widget stack is emptied on a scene change; requested Guis stay held.
		widgets.Clear();
	}
}
