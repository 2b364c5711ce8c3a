/// <summary>
/// Latch: trigger() returns true on its first call only, then false.
/// </summary>
public class OneShot
{
	private bool triggered;

	public bool isTriggered
	{
		get { return triggered; }
	}

	public bool trigger()
	{
		if (triggered)
		{
			return false;
		}
		triggered = true;
		return true;
	}
}
