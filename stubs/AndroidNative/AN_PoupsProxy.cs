// Stand-in for Android Native's AN_PoupsProxy: there is no Android dialog here; the popup is logged.
using UnityEngine;

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message)
	{
		Debug.Log("Popup: " + title + ": " + message);
	}
}
