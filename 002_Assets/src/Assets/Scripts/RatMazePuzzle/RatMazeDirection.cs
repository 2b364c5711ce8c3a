/// <summary>
/// Enumerates four directions: UP, DOWN, LEFT and RIGHT.
/// </summary>
public enum RatMazeDirection
{
	UP,
	DOWN,
	LEFT,
	RIGHT
}
