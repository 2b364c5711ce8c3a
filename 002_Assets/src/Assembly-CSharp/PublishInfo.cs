/*
 * Plain data holder for one shareable post's localization keys and image path.
 */
using UnityEngine;

public class PublishInfo {
	public string title = string.Empty;
	public string caption = string.Empty;
	public string description = string.Empty;
	public string imageurl = string.Empty;
	public string shortLink = string.Empty;
}
