/*
 * Fires whenever HintUsed is called, subject to the base activation checks.
 */
using UnityEngine;

public class Activator_HintUsed : Activator
{
	public Activator_HintUsed()
		: base()
	{
	}
	
	public void HintUsed()
	{
		activate();
	}
}
