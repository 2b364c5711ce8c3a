/*
 * Initialization reads nothing beyond the base, and activation only logs a warning without
 * touching the music.
 */
using UnityEngine;

/// <summary>
/// DEPRECATED
/// </summary>
public class Action_ChangeMusic : GCAction
{
	/// constructor
	public Action_ChangeMusic()
	{
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		Debug.LogWarning("Anction_ChangeMusic was activated! This shouldn't be used anymore! Ignoring Activation.");
	}
}
