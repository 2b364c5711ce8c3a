/*
 * Destroys its own game object once accumulated frame time reaches displayTime seconds.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour
{
	public float displayTime = 1f;

	private float timer = 0f;

	private void Update()
	{
		timer += Time.deltaTime;
		if (timer >= displayTime)
		{
			Destroy(gameObject);
		}
	}
}
