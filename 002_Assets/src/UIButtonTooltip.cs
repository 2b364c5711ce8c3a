/*
 * Shows a localized tooltip for a button, and switches to a locked text plus suffix while the
 * button is disabled. When a locked text is set, Start adds a child collider that copies the
 * button's sphere or box collider. That child carries a UIPassInput which forwards only OnTooltip
 * back to this object. Update keeps the copy enabled exactly when the original collider is
 * disabled, so one of the two is always active.
 */
using UnityEngine;

public class UIButtonTooltip : MonoBehaviour
{
	private UIButton mButton;
	public string TooltipText = string.Empty;
	public string LockedTooltipText = string.Empty;
	public string LockedSuffix = string.Empty;
	private BoxCollider mBox;
	private BoxCollider mLockedCollider;
	private SphereCollider mSphere;
	private SphereCollider mLockedSphere;

	private bool mStarted = false;

	void Start()
	{
		if (!mStarted) {
			mButton = GetComponent<UIButton>();
			// The child collider is built only when a locked text, a UIButton and a collider are
			// all present; otherwise nothing is added.
			if (!string.IsNullOrEmpty(LockedTooltipText) && mButton != null && collider != null) {
				mSphere = collider as SphereCollider; // child only triggers with sphere collider (weird)
				if (mSphere != null) {
					mLockedSphere = NGUITools.AddChild<SphereCollider>(gameObject);
					mLockedSphere.radius = mSphere.radius;
					mLockedSphere.isTrigger = mSphere.isTrigger;
					mLockedSphere.center = mSphere.center;
					// Zero local position plus the copied center and radius make the child overlap
					// the original exactly.
					mLockedSphere.transform.localPosition = Vector3.zero;
					UIPassInput passInput = mLockedSphere.gameObject.AddComponent<UIPassInput>();
					passInput.trigger = UIPassInput.Trigger.OnTooltip;
					passInput.target = gameObject;
				} else {
					mBox = collider as BoxCollider;
					if (mBox != null) {
						mLockedCollider = NGUITools.AddChild<BoxCollider>(gameObject);
						mLockedCollider.size = mBox.size;
						mLockedCollider.isTrigger = mBox.isTrigger;
						mLockedCollider.center = mBox.center;
						mLockedCollider.transform.localPosition = Vector3.zero;
						UIPassInput passInput = mLockedCollider.gameObject.AddComponent<UIPassInput>();
						passInput.trigger = UIPassInput.Trigger.OnTooltip;
						passInput.target = gameObject;
					} else {
						Debug.LogWarning("UIButtonTooltip '" + name + "' requires a Box or Sphere Collider for Locked Tooltips to function!");
					}
				}

				mStarted = true;
			}
		}
	}

	void Update()
	{
		// The flag is written only when both colliders match, so turning the original off turns
		// the copy on in the next Update.
		if (mBox != null && mLockedCollider != null && mBox.enabled == mLockedCollider.enabled) {
			mLockedCollider.enabled = !mBox.enabled;
		}
		if (mSphere != null && mLockedSphere != null && mSphere.enabled == mLockedSphere.enabled) {
			mLockedSphere.enabled = !mSphere.enabled;
		}
	}

	void OnTooltip (bool show)
	{
		if(show) {
			// A missing UIButton always falls back to TooltipText.
			if(mButton != null && !mButton.isEnabled) {
				UICursorTooltip.ShowText(Localization.Localize(LockedTooltipText) + LockedSuffix);
			} else {
				UICursorTooltip.ShowText(Localization.Localize(TooltipText));
			}
		} else {
			UICursorTooltip.ShowText(null);
		}
	}
}
