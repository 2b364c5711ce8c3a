/*
 * Mirrors CamToCopy onto this object's camera in LateUpdate, copying pose, projection and viewport
 * rect. Changes made to the source during Update therefore show in the same frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CopyCamera : MonoBehaviour
{
	public Camera CamToCopy;

	private void LateUpdate()
	{
		transform.position = CamToCopy.transform.position;
		transform.rotation = CamToCopy.transform.rotation;
		camera.orthographicSize = CamToCopy.orthographicSize;
		camera.fieldOfView = CamToCopy.fieldOfView;
		camera.nearClipPlane = CamToCopy.nearClipPlane;
		camera.farClipPlane = CamToCopy.farClipPlane;
		camera.rect = CamToCopy.rect;
	}
}
