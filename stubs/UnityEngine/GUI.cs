// Stand-in for Unity's immediate-mode UnityEngine.GUI: a button is clicked when the pointer is pressed and released inside it.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			if (!Input.GetMouseButtonUp(0))
			{
				return false;
			}
			Vector2 up = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			Vector2 down = new Vector2(Input.pressPosition.x, Screen.height - Input.pressPosition.y);
			return position.Contains(up) && position.Contains(down);
		}
	}
}
