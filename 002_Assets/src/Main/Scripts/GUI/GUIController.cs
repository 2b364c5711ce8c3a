/*
 * Records the most recently awakened controller as a static instance.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
	public static GUIController instance;

	private void Awake()
	{
		instance = this;
	}
}
