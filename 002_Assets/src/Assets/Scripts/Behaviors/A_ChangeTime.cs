/// <summary>
/// Action to change the "time of day" of the current scene
/// </summary>
public class Action_ChangeTime : GCAction
{
	/// constructor
	public Action_ChangeTime()
	{
	}
}
