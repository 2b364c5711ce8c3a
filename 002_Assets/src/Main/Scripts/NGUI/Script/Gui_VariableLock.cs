/*
 * Enables the button only while the named profile variable is at least 1, and, when LockedText is
 * set, swaps the label between its normal text and LockedText. Each frame it first adopts any
 * label text that is neither LockedText nor the remembered original, so text changed elsewhere
 * survives locking.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class Gui_VariableLock : MonoBehaviour
{
	public UILabel label;
	public string lockedVar = string.Empty;
	public string LockedText = string.Empty;

	[HideInInspector]
	public string originalText = string.Empty;

	private UIButton button = null;

	public bool Debug;
	public int DebugValue;

	// Use this for initialization
	void Awake ()
	{
		button = GetComponent<UIButton>();

		if(label != null)
		{
			originalText = label.text;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(label != null)
		{
			if(label.text != LockedText && label.text != originalText)
			{
				originalText = label.text;
			}
		}

		// Without a current profile, neither the button nor the label is changed.
		if(myProfileManager.currentProfile == null)
		{
			return;
		}
		if(!string.IsNullOrEmpty(lockedVar))
		{
			button.isEnabled = myProfileManager.currentProfile.getVar(lockedVar) >= 1;

			if(label != null && !string.IsNullOrEmpty(LockedText))
			{
				if(button.isEnabled)
				{
					label.text = originalText;
				}
				else
				{
					label.text = LockedText;
				}
			}
		}
	}
}
