/// <summary>
/// stringToAlignment matches these names ignoring case once underscores are removed: "top_left"
/// gives TOPLEFT.
/// </summary>
public enum Alignment
{
	NONE,
	TOPLEFT,
	TOP,
	TOPRIGHT,
	LEFT,
	CENTER,
	RIGHT,
	BOTTOM
}
