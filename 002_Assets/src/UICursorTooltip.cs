/*
 * Fades a tooltip in and out and picks a background pivot that keeps it on screen. Awake registers
 * the single instance that the static ShowText forwards to, and OnDestroy clears it. SetText sets
 * the fade target, and Update eases mCurrent toward it, applying mCurrent squared as the alpha of
 * every child widget. Update also reads Positioner each frame, so Positioner must be assigned.
 */
using UnityEngine;

public class UICursorTooltip : MonoBehaviour {

	private static UICursorTooltip mInstance;
	public Camera uiCamera;
	public UILabel text;
	public UISprite background;
	public float appearSpeed = 10f;
	public bool scalingTransitions = true;
	public GameObject Positioner;
	public float MinimumWidth = 128f;
	public Vector4 Padding;

	Transform mTrans;
	float mTarget;
	float mCurrent;
	Vector3 mPos;
	Vector3 mSize;
	UIWidget[] mWidgets;
	UIAnchor mAnchor;

	void Awake() { mInstance = this; }
	void OnDestroy() { mInstance = null; }

	void Start() {
		mTrans = transform;
		mWidgets = GetComponentsInChildren<UIWidget>();
		mAnchor = GetComponent<UIAnchor>();

		mPos = mTrans.localPosition;
		mSize = mTrans.localScale;

		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		SetAlpha(0f);
	}

	void Update() {
		mPos = Positioner.transform.localPosition;

		if (mCurrent != mTarget) {
			// Each frame closes deltaTime * appearSpeed of the remaining gap, and the snap below
			// ends the easing once the gap is under 0.001.
			mCurrent = Mathf.Lerp(mCurrent, mTarget, Time.deltaTime * appearSpeed);
			if (Mathf.Abs(mCurrent - mTarget) < 0.001f) mCurrent = mTarget;
			// Squaring slows the visible fade, e.g. mCurrent 0.5 gives alpha 0.25 and, with
			// scalingTransitions, a scale of 1.5 - 0.25 = 1.25.
			SetAlpha(mCurrent * mCurrent);
			
			string currentText = text.text;
			text.text = "update";
			text.text = currentText;
			
			if (scalingTransitions) {
				mTrans.localScale = Vector3.one * (1.5f - mCurrent * 0.5f);
			}
		}

		// Update the tooltip's pivot
		if (mCurrent > 0f && background != null) {
			if (uiCamera != null) {
				// Screen position
				var sp = uiCamera.WorldToScreenPoint(mTrans.parent.TransformPoint(mPos));
				sp.x = Mathf.Clamp01(sp.x / Screen.width);
				sp.y = Mathf.Clamp01(sp.y / Screen.height);

				// Orthographic scale
				float ortho = uiCamera.orthographicSize / mTrans.parent.lossyScale.y;
				// orthographicSize is half the view height in world units, so offsetX is pixels
				// per parent-local unit; ts is then the tooltip's size as a fraction of the
				// screen.
				float offsetX = Screen.height * 0.5f / ortho;
				Vector2 ts = new Vector2(offsetX * mSize.x / Screen.width, offsetX * mSize.y / Screen.height);

				// A tooltip that would run past the right edge grows leftward instead, e.g. ts.x
				// 0.2 at sp.x 0.9 exceeds 0.8 and picks Right.
				if (sp.x > 1f - ts.x) {
					background.pivot = UIWidget.Pivot.Right;
					if (mAnchor != null)
						mAnchor.side = UIAnchor.Side.TopLeft;
				} else {
					background.pivot = UIWidget.Pivot.Left;
					if (mAnchor != null)
						mAnchor.side = UIAnchor.Side.TopRight;
				}

				// Near the bottom it grows upward, and this combines with the horizontal choice
				// into one of four corner pivots.
				if (sp.y < ts.y) {
					if (background.pivot == UIWidget.Pivot.Right) {
						background.pivot = UIWidget.Pivot.BottomRight;
					} else {
						background.pivot = UIWidget.Pivot.BottomLeft;

					}
				} else if (background.pivot == UIWidget.Pivot.Right) {
					background.pivot = UIWidget.Pivot.TopRight;
				} else {
					background.pivot = UIWidget.Pivot.TopLeft;
				}
				
				// The background sits at the origin, so only its pivot decides which way it
				// extends.
				background.transform.localPosition = Vector3.zero;
			} else {
				if (mPos.x + mSize.x > Screen.width) mPos.x = Screen.width - mSize.x;
				if (mPos.y - mSize.y < 0f) mPos.y = mSize.y;

				mPos.x -= Screen.width * 0.5f;
				mPos.y -= Screen.height * 0.5f;
			}
		}
	}

	/// <summary>
	/// Set the alpha of all widgets of the tooltip.
	/// </summary>

	void SetAlpha(float val) {
		for (int i = 0, imax = mWidgets.Length; i < imax; ++i) {
			UIWidget w = mWidgets[i];
			Color c = w.color;
			c.a = val;
			w.color = c;
		}
	}

	void SetText(string tooltipText) {
		mTarget = 0f;
	}

	public static void ShowText(string tooltipText) {
		if (mInstance != null) mInstance.SetText(tooltipText);
	}
}
