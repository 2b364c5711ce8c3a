/*
 * Copies the shared static text into the attached GUIText each frame, but only while debug mode is
 * on.
 */
using UnityEngine;

public class DebugLogger : MonoBehaviour
{
	public static string text;
	
	void Update()
	{
		if (Constants.DEBUG_MODE)
		{
			guiText.text = text;
		}
	}
}
