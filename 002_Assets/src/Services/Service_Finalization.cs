/// <summary>
/// Runs the queued onFinalize handlers once and clears the event before calling them, so handlers
/// added during the run wait for the next perform; a scene change discards any that are queued.
/// </summary>
public class Service_Finalization : Service
{
	public VoidEvent onFinalize;

	public void perform()
	{
		VoidEvent finalizers = onFinalize;
		onFinalize = null;
		if (finalizers != null)
		{
			finalizers();
		}
	}

	public override void sceneChange()
	{
		onFinalize = null;
	}
}
