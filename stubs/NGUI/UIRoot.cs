// Stand-in for NGUI's UIRoot: the library can't be had here; it scales its tree so that activeHeight pixels fill a camera of orthographic size 1.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get
		{
			if (!automatic)
			{
				return manualHeight;
			}
			return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		}
	}

	void Start()
	{
		Update();
	}

	void Update()
	{
		float size = 2f / activeHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
