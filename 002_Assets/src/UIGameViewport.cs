/*
 * Sets this camera's viewport rect and aspect each LateUpdate from the current game scene, in edit
 * mode as well. With no current game or scene, and on every main-viewport path that does not
 * return early, the rect is reset to the full screen. In scenes whose name contains the marker,
 * the main viewport spans the full width between the screen heights of Top and Bottom. A non-main
 * viewport takes its height from Top and Bottom and a width that matches Width / Height.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Game Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIGameViewport : MonoBehaviour {

	public Camera sourceCamera;
	public Transform Top;
	public Transform Bottom;
	public float Width;
	public float Height;
	public bool MainGameViewport;
	Camera mCam;

	void Start () {
		mCam = camera;
		if(sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate () {

		if(Game.current != null && Game.current.currentScene != null) {

			if (MainGameViewport) {
				// Special handling for the main game viewport
				if((Game.current.currentScene.name.Contains("rhog_"))) {
					// if we're in the tabletop scene, trim the top or bottom to match the widescreen scissor .obj boundaries
					if(Top != null && Bottom != null) {
						Vector3 start = sourceCamera.WorldToScreenPoint(Top.position);
						Vector3 end = sourceCamera.WorldToScreenPoint(Bottom.position);

						// Viewport
						Rect newRect = new Rect(0,end.y / Screen.height,1,(start.y-end.y) / Screen.height);

						// Aspect
						float targetAspect = Width / Height;

						// Apply
						if (newRect != mCam.rect) {
							mCam.rect = newRect;
							// Zoom is reset only when the rect actually changes, not every frame.
							Main.instance.ResetZoom();
						}
						if (targetAspect != mCam.aspect) {
							mCam.aspect = targetAspect;
						}
						return;
					}
				} else {
					// Aspect
					float targetAspect = Width / Height;
					
					// Apply
					if (targetAspect != mCam.aspect) {
						mCam.aspect = targetAspect;
					}
				}
			} else {
				// Both Top and Bottom must be assigned for a non-main viewport.
				Vector3 start = sourceCamera.WorldToScreenPoint(Top.position);
				Vector3 end = sourceCamera.WorldToScreenPoint(Bottom.position);
				// Viewport
				Rect newRect = new Rect(start.x / Screen.width,end.y / Screen.height,(end.x-start.x) / Screen.width,(start.y-end.y) / Screen.height);
				// Aspect
				float targetAspect = Width / Height;
				
				// Apply
				newRect.width = newRect.height * Screen.height * targetAspect / Screen.width;
				// The width just derived makes the pixel aspect equal Width / Height and is capped
				// at the full screen. E.g. on 1920 x 1080 a 0.5 height is 540 px, which at 16:9 is
				// 960 px or 0.5 of the width, then centered at x 0.25.
				if(newRect.width > 1) {
					newRect.width = 1;
				}
				Vector2 center = newRect.center;
				center.x = 0.5f;
				newRect.center = center;

				if (newRect != mCam.rect) {
					mCam.rect = newRect;
				}
				return;
			}
		}

		// Let the game run as normal
		mCam.rect = new Rect(0,0,1,1);
	}
}
