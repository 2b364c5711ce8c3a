/*
 * Keeps the panel's clip width matched to the screen, recomputing it on Awake and whenever the
 * screen size changes.
 */
using UnityEngine;

[RequireComponent (typeof(UIPanel))]
public class ResizeClippingWindow : MonoBehaviour
{
	private UIPanel m_panel = null;
	private int m_height = 0;
	private int m_width = 0;
	void Awake()
	{
		m_panel = GetComponent<UIPanel>();

		Resize();
	}

	void Update()
	{
		if(Screen.height != m_height || Screen.width != m_width)
		{
			Resize();
		}
	}

	public void Resize()
	{
		m_height = Screen.height;
		m_width = Screen.width;

		UIRoot root = GetComponentInParent<UIRoot>();
		// Converts screen pixels to UIRoot units and leaves a 20-unit margin; for example, a
		// 2048×1536 screen with activeHeight 768 gives ratio 0.5 and width 1004.
		float ratio = (float)root.activeHeight/(float)Screen.height;

		Vector4 cr = m_panel.clipRange;
		cr.z = (Screen.width  * ratio) - 20;

		m_panel.clipRange = cr;
	}
}
