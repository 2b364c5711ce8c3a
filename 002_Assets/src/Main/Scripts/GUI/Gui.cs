/*
 * Base for UI components. Awake runs localAwake at once, but registration waits a frame at a time
 * until a GuiManager exists. Only after registering do LocalStart and the per-frame localUpdate
 * run.
 */
using UnityEngine;
using System.Collections;

public class Gui : MonoBehaviour
{
	public string id;

	private bool started = false;

	private void Awake()
	{
		localAwake();
	}

	private void Start()
	{
		StartCoroutine(register());
	}

	private IEnumerator register()
	{
		while(GuiManager.current == null)
		{
			yield return null;
		}
		GuiManager.current.RegisterGui(this);
		started = true;
		LocalStart();
	}

	private void Update()
	{
		if(started)
		{
			localUpdate();
		}
	}

	protected virtual void localAwake()
	{
	}

	public virtual void LocalStart()
	{
	}

	protected virtual void localUpdate()
	{
	}
}
