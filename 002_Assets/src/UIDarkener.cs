/*
 * Fades this panel to a set alpha behind one window at a time, reached through the static
 * Instance. Show places the panel 5 z units past the window and starts the fade at once or after
 * the delay. Only Hide with that same window cancels a pending fade and fades back to 0.
 */
using UnityEngine;

public class UIDarkener : MonoBehaviour {

	public static UIDarkener Instance;

	public float tweenDuration = 0.25f;
	public float alpha = 0.5f;
	private GameObject mWindow;
	private UIPanel mPanel;

	void Awake() {
		Instance = this;
		mPanel = GetComponent<UIPanel>();
	}

	void Start() {
		mPanel.alpha = 0f;
	}

	public void Show (GameObject window, float delay) {
		// While a window holds the darkener, later Show calls are ignored.
		if(mWindow != null) return;

		mWindow = window;
		Vector3 pos = transform.localPosition;
		pos.z = window.transform.localPosition.z + 5f;
		transform.localPosition = pos;

		mPanel.alpha = 0f;
		if(delay > 0f) {
			Invoke("playTween", delay);
		} else {
			playTween();
		}
	}

	void playTween() {
		TweenAlpha.Begin(gameObject, tweenDuration, alpha);
	}

	public void Hide(GameObject window) {
		if(window == mWindow) {
			CancelInvoke("playTween");
			TweenAlpha.Begin(gameObject, tweenDuration, 0f);
			mWindow = null;
		}
	}
}
