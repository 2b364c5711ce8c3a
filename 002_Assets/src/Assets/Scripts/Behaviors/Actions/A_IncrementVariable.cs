/// <summary>
/// Action to add one to a variable
/// </summary>
public class Action_IncrementVariable : GCAction
{
	/// variable to modify
	private string varName;

	/// svc to modify
	private Service_Variables variables = Service.get<Service_Variables>();

	/// constructor
	public Action_IncrementVariable()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		varName = node.getAttribute("var");
	}
	
	/// run action
	public override void activate()
	{
		// Uses the Service_Variables instance that was fetched when this action was constructed.
		variables.increment(varName);
	}
}
