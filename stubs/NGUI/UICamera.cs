// Stand-in for NGUI's UICamera: the library can't be had here; it casts the pointer into the scene through its camera and sends NGUI's events to what it hits.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public float clickTime;
		public GameObject clicked;
		public bool dragged;
	}

	static List<UICamera> mList = new List<UICamera>();
	static int mLastFrame = -1;
	static GameObject mSel;
	static GameObject mHover;
	static float mHoverTime;
	static bool mTooltipShown;
	static MouseOrTouch mMouse = new MouseOrTouch();

	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static RaycastHit lastHit;

	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public float tooltipDelay = 1f;
	public float rangeDistance = -1f;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null)
			{
				mCam = camera;
			}
			return mCam;
		}
	}

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && mHover == go;
	}

	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value)
			{
				return;
			}
			GameObject old = mSel;
			mSel = value;
			if (old != null)
			{
				Notify(old, "OnSelect", false);
			}
			if (mSel != null)
			{
				Notify(mSel, "OnSelect", true);
			}
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		if (genericEventHandler != null && genericEventHandler != go)
		{
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		List<UICamera> cams = mList.FindAll(c => c != null && c.enabled && c.gameObject.activeInHierarchy && c.cachedCamera != null);
		cams.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
		foreach (UICamera cam in cams)
		{
			Camera c = cam.cachedCamera;
			Vector3 view = c.ScreenToViewportPoint(inPos);
			if (view.x < 0f || view.x > 1f || view.y < 0f || view.y > 1f)
			{
				continue;
			}
			float dist = cam.rangeDistance > 0f ? cam.rangeDistance : c.farClipPlane - c.nearClipPlane;
			if (Physics.Raycast(c.ScreenPointToRay(inPos), out hit, dist, c.cullingMask & cam.eventReceiverMask.value))
			{
				return true;
			}
		}
		hit = new RaycastHit();
		return false;
	}

	void Awake()
	{
		mList.Add(this);
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	void Update()
	{
		if (mLastFrame == Time.frameCount || !useMouse)
		{
			return;
		}
		mLastFrame = Time.frameCount;
		ProcessMouse();
	}

	static GameObject Under(Vector3 pos)
	{
		if (Raycast(pos, out lastHit))
		{
			return lastHit.collider.gameObject;
		}
		return fallThrough;
	}

	static void SetHover(GameObject go)
	{
		if (mHover == go)
		{
			return;
		}
		HideTooltip();
		if (mHover != null)
		{
			Notify(mHover, "OnHover", false);
		}
		mHover = go;
		mHoverTime = Time.realtimeSinceStartup;
		if (mHover != null)
		{
			Notify(mHover, "OnHover", true);
		}
	}

	static void HideTooltip()
	{
		if (mTooltipShown)
		{
			mTooltipShown = false;
			if (mHover != null)
			{
				Notify(mHover, "OnTooltip", false);
			}
		}
	}

	void ProcessMouse()
	{
		Vector2 pos = Input.mousePosition;
		MouseOrTouch touch = mMouse;
		touch.delta = pos - touch.pos;
		touch.pos = pos;
		// Only the left mouse button is read here, whereas NGUI's UICamera also tracks the right
		// and middle buttons and touches.
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);
		bool held = Input.GetMouseButton(0);
		bool moved = touch.delta.sqrMagnitude > 0.001f;
		if (down || up || moved || touch.pressed == null)
		{
			touch.current = Under(pos);
		}
		if (touch.pressed == null)
		{
			SetHover(touch.current);
		}
		if (down)
		{
			HideTooltip();
			touch.pressed = touch.current;
			touch.totalDelta = new Vector2(0f, 0f);
			touch.dragged = false;
			Notify(touch.pressed, "OnPress", true);
			selectedObject = touch.pressed;
		}
		else if (touch.pressed != null && held && moved)
		{
			touch.totalDelta += touch.delta;
			touch.dragged = true;
			Notify(touch.pressed, "OnDrag", touch.delta);
		}
		if (up && touch.pressed != null)
		{
			GameObject pressed = touch.pressed;
			touch.pressed = null;
			Notify(pressed, "OnPress", false);
			if (touch.current == pressed)
			{
				float now = Time.realtimeSinceStartup;
				// OnClick is sent even after a drag, whereas NGUI drops the click once the pointer
				// has moved past its click threshold.
				Notify(pressed, "OnClick", null);
				if (touch.clicked == pressed && now - touch.clickTime < 0.25f)
				{
					Notify(pressed, "OnDoubleClick", null);
				}
				touch.clicked = pressed;
				touch.clickTime = now;
			}
			else if (touch.dragged && touch.current != null)
			{
				Notify(touch.current, "OnDrop", pressed);
			}
			SetHover(touch.current);
		}
		if (mSel != null && !string.IsNullOrEmpty(Input.inputString))
		{
			Notify(mSel, "OnInput", Input.inputString);
		}
		if (mHover != null && touch.pressed == null && !mTooltipShown && Time.realtimeSinceStartup - mHoverTime >= tooltipDelay)
		{
			mTooltipShown = true;
			Notify(mHover, "OnTooltip", true);
		}
	}
}
