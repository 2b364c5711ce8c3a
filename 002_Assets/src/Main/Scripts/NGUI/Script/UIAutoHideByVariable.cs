/*
 * Ties the button's enabled state to a profile variable being at least 1, and shows or hides
 * ObjectsToHide only when that state changes. m_isEnabled holds the last applied state, starting
 * from the button's state at Awake, so the objects are toggled once per change rather than every
 * frame.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIAutoHideByVariable : MonoBehaviour
{
	public string lockedVar = string.Empty;

	public GameObject[] ObjectsToHide;

	private UIButton button = null;
	private bool m_isEnabled;

	// Use this for initialization
	void Awake ()
	{
		button = GetComponent<UIButton>();
		m_isEnabled = button.isEnabled;
	}

	// Update is called once per frame
	void Update ()
	{
		// Without a current profile, the button and objects are left as they are.
		if(myProfileManager.currentProfile == null)
		{
			return;
		}
		if(!string.IsNullOrEmpty(lockedVar))
		{
			button.isEnabled = myProfileManager.currentProfile.getVar(lockedVar) >= 1;

			if(m_isEnabled && !button.isEnabled)
			{
				for(int i = 0; i < ObjectsToHide.Length; i++)
				{
					NGUITools.SetActive(ObjectsToHide[i], false);
				}

				m_isEnabled = button.isEnabled;
			}
			else if(!m_isEnabled && button.isEnabled)
			{
				for(int i = 0; i < ObjectsToHide.Length; i++)
				{
					NGUITools.SetActive(ObjectsToHide[i], true);
				}
				
				m_isEnabled = button.isEnabled;
			}
		}
	}
}
