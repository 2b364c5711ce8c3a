/// <summary>
///  Action to call Deactivate() in an LP_Service
/// </summary>
public class Action_DeactivateService : GCAction
{
	/// the service to deactivate
	private Service service;

	/// constructor
	public Action_DeactivateService()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// Resolved by name once at initialization, so every activation deactivates that same
		// service.
		service = Service.get(node.getAttribute("service"));
	}

	/// run action
	public override void activate()
	{
		base.activate();
		service.deactivate();
	}
}
