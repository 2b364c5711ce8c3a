/// <summary>
///  Action to call Activate() in an LP_Service
/// </summary>
public class Action_ActivateService : GCAction
{
	/// the service to activate
	private Service service;

	/// constructor
	public Action_ActivateService()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// The service is looked up by name once, at initialization, and reused on every
		// activation.
		service = Service.get(node.getAttribute("service"));
	}

	/// run action
	public override void activate()
	{
		base.activate();
		service.activate();
	}
}
