/*
 * Moves its object in a straight line between two screen points converted to world space over
 * travelTime, holds at the end, and destroys itself once lifeTime has passed.
 */
using UnityEngine;

public class HideHintParticle : MonoBehaviour
{
	public float travelTime = 1f;
	public float lifeTime = 2f;

	private Vector3 from;
	private Vector3 to;
	private float elapsed;

	public void setupHintParticle(Vector3 fromScreen, Vector3 toScreen)
	{
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		from = cam.ScreenToWorldPoint(fromScreen);
		to = cam.ScreenToWorldPoint(toScreen);
		transform.position = from;
		elapsed = 0;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		transform.position = from + (to - from) * Mathf.Clamp01(elapsed / travelTime);
		if (elapsed >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
