/*
 * Subscene frame panel that is hidden at start and shown with or without its close button. Its
 * close handler asks the current scene to close the open subscene.
 */
using UnityEngine;

public class Gui_SubScene : Gui
{
	public GameObject topLeft;
	public GameObject bottomRight;
	public GameObject closeButton;

	public override void LocalStart()
	{
		base.LocalStart();
		hideSubscenePanel();
	}

	public void showSubscenePanel(bool closable)
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(closeButton, closable);
	}

	public void hideSubscenePanel()
	{
		NGUITools.SetActive(gameObject, false);
	}

	private void close_onMouseClick()
	{
		Game.current.currentScene.closeCurrentSubscene();
	}
}
