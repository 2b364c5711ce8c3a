/*
 * Settings for one scene change: the target scene, instance and movie ids, and flags for fading to
 * and from a colour, fading out music and unblurring. Both fade colours default to fully
 * transparent black.
 */
using UnityEngine;

public class SceneTransitionData
{
	public string secondSceneID = string.Empty;
	public string instanceID = string.Empty;
	public string movieID = string.Empty;
	public bool fadeToBlack;
	public Color fadeToColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	public bool fadeOutMusic;
	public bool fadeFromBlack;
	public Color fadeFromColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	public bool fadeFromBlackWhenUnblurring = true;
	public bool unblurEffect;
}
