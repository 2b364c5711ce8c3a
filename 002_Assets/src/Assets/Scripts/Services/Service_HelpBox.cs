/*
 * Shows queued help boxes one at a time. queueHelpBox shows a box at once when none is current,
 * and helpBoxClosed clears the current box and shows the next.
 */
using System.Collections.Generic;

public class Service_HelpBox : Service
{
	private List<QueuedBox> queue = new List<QueuedBox>();
	private QueuedBox current;

	public void queueHelpBox(QueuedBox box)
	{
		queue.Add(box);
		if (current == null)
		{
			showNext();
		}
	}

	public void dismissHelpBox()
	{
		if (GuiManager.current.helpBox.busy)
		{
			GuiManager.current.helpBox.HelpBoxDismissed();
		}
	}

	public void helpBoxClosed()
	{
		current = null;
		if (queue.Count > 0)
		{
			showNext();
		}
	}

	public void clearHelpBoxQueue()
	{
		// Drops pending boxes only; a box already on screen stays current until helpBoxClosed.
		queue.Clear();
	}

	private void showNext()
	{
		current = queue[0];
		queue.RemoveAt(0);
		Gui_HelpBox helpBox = GuiManager.current.helpBox;
		helpBox.StartCoroutine(helpBox.showHelp(current));
	}
}
