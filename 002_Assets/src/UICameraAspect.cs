/*
 * Forces the camera's aspect to width / height every LateUpdate, in edit mode too; the defaults
 * give 800 / 500 = 1.6.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UICameraAspect : MonoBehaviour {
	public  float width = 800;
	public	float height = 500;

	Camera mCam;

	void Start () {
		mCam = camera;
	}

	void LateUpdate () {
		float targetAspect = width / height;
		if (mCam.aspect != targetAspect) {
			mCam.aspect = targetAspect;
		}
	}
}
