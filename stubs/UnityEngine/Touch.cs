// Stand-in for Unity's UnityEngine.Touch and TouchPhase: the engine can't be had here.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase
	{
		Moved = 1
	}
}
