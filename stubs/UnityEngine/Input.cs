// Stand-in for Unity's UnityEngine.Input: the player sets the pointer, keys and touches that a frame sees.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool button, buttonBefore;
		static bool nextButton;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static string nextString = "";
		static List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition;
		internal static Vector3 pressPosition;
		public static string inputString = "";

		internal static Vector3 nextMousePosition;

		public static void SetPointer(float x, float y, bool pressed)
		{
			nextMousePosition = new Vector3(x, y, 0f);
			nextButton = pressed;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				nextKeys.Add(key);
			}
			else
			{
				nextKeys.Remove(key);
			}
		}

		public static void Type(string text)
		{
			nextString += text;
		}

		public static void SetTouches(params Touch[] current)
		{
			touches = new List<Touch>(current);
		}

		internal static void BeginFrame()
		{
			mousePosition = nextMousePosition;
			buttonBefore = button;
			button = nextButton;
			if (button && !buttonBefore)
			{
				pressPosition = mousePosition;
			}
			keys = new HashSet<KeyCode>(nextKeys);
			inputString = nextString;
			nextString = "";
		}

		/// <summary>
		/// Only button 0 is modelled, so any other index gives false here, unlike Unity, which also
		/// reports the right (1) and middle (2) buttons.
		/// </summary>
		public static bool GetMouseButton(int index)
		{
			return index == 0 && button;
		}

		public static bool GetMouseButtonDown(int index)
		{
			return index == 0 && button && !buttonBefore;
		}

		public static bool GetMouseButtonUp(int index)
		{
			return index == 0 && !button && buttonBefore;
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}
}
