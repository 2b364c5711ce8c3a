/*
 * Each LateUpdate fits this widget around two world-space markers. Both markers are projected by
 * sourceCamera to the screen, then by the parent UI camera back to world space and into the
 * parent's local space. Padding widens the box: x on the left, y on the top, z on the bottom and w
 * on the right.
 */
using UnityEngine;

public class UIFrame : MonoBehaviour {

	public Camera sourceCamera;
	public Transform TopLeft;
	public Transform BottomRight;
	public Vector4 Padding;

	UIWidget mWidget;
	Camera mCam;

	void Start() {
		mCam = NGUITools.FindInParents<Camera>(gameObject);
		mWidget = GetComponent<UIWidget>();

		if(sourceCamera == null) sourceCamera = Camera.main;
	}
	void LateUpdate() {
		if ((TopLeft != null) && (BottomRight != null)) {
			// Position
			Vector3 start = sourceCamera.WorldToScreenPoint(TopLeft.position);
			start = mCam.ScreenToWorldPoint(start);
			start = transform.parent.InverseTransformPoint(start);
			start.x = start.x - Padding.x;
			start.y = start.y + Padding.y;
			Vector3 end = sourceCamera.WorldToScreenPoint(BottomRight.position);
			end = mCam.ScreenToWorldPoint(end);
			end = transform.parent.InverseTransformPoint(end);
			end.x = end.x + Padding.w;
			end.y = end.y - Padding.z;

			if (mWidget.pivot != UIWidget.Pivot.Center) {
				mWidget.pivot = UIWidget.Pivot.Center;
			}

			Vector3 pos = transform.localPosition;
			pos.x = (end.x - start.x)/2f + start.x;
			// A center pivot makes the position the midpoint and the scale the size, e.g. start
			// (-10, 20) and end (30, -20) give position (10, 0) and scale (40, 40).
			pos.y = (start.y - end.y)/2f + end.y;
			if (transform.localPosition != pos) {
				transform.localPosition = pos;
			}
			
			// Size
			Vector3 newScale = new Vector3(end.x - start.x, start.y - end.y, 1);
			if (transform.localScale != newScale)
				transform.localScale = newScale;
		}
	}
}
