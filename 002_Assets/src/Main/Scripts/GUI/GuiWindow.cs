/*
 * Window base that hides itself once registered and toggles its active state on Open and Close,
 * raising OnOpen and OnClose. By default it defers opening to the shared WindowQueue, which relies
 * on OnClose to advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiWindow : Gui
{
	public delegate void WindowEvent(GuiWindow window);

	public WindowEvent OnOpen;
	public WindowEvent OnClose;

	public override void LocalStart()
	{
		base.LocalStart();
		NGUITools.SetActive(gameObject, false);
	}

	public virtual void Open()
	{
		NGUITools.SetActive(gameObject, true);
		if(OnOpen != null)
		{
			OnOpen(this);
		}
	}

	public virtual void Close()
	{
		NGUITools.SetActive(gameObject, false);
		if(OnClose != null)
		{
			OnClose(this);
		}
	}

	public virtual void Enqueue(Dictionary<string, string> parameters)
	{
		WindowQueue.Instance.Enqueue(this);
	}
}
