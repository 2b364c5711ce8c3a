/// <summary>
/// Dismiss a help box, if one is active
/// </summary>
public class Action_DismissHelpBox : GCAction
{
	/// <summary>
	/// Resolved when the action is constructed, before initialize runs.
	/// </summary>
	private Service_HelpBox helpSvc = Service.get<Service_HelpBox>();

	/// constructor
	public Action_DismissHelpBox()
	{
	}

	/// run action
	public override void activate()
	{
		helpSvc.dismissHelpBox();
	}
}
