/*
 * Lazily created, persistent queue that shows GuiWindows one at a time. Update opens the head
 * whenever nothing is showing and subscribes to its OnClose, which removes it so the next can
 * open. Push places a window next in line: at index 1 after the one shown, or at the front when
 * idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowQueue : MonoBehaviour
{
	private static WindowQueue instance;
	public static WindowQueue Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject go = new GameObject("WindowQueue");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<WindowQueue>();
			}
			return instance;
		}
	}

	private List<GuiWindow> windows = new List<GuiWindow>();
	private bool showing = false;

	public void Enqueue(GuiWindow window)
	{
		windows.Add(window);
	}

	public void Push(GuiWindow window)
	{
		windows.Insert(showing ? 1 : 0, window);
	}

	public bool Contains(GuiWindow window)
	{
		return windows.Contains(window);
	}

	private void windowClosed(GuiWindow window)
	{
		// Unsubscribing first keeps a window that is queued again later from firing this handler
		// twice.
		window.OnClose -= windowClosed;
		windows.Remove(window);
		showing = false;
	}

	private void Update()
	{
		if(!showing && windows.Count > 0)
		{
			showing = true;
			windows[0].OnClose += windowClosed;
			windows[0].Open();
		}
	}
}
