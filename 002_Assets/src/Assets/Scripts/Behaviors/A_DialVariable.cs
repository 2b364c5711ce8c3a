/// <summary>
/// Action to modify a value of a variable
/// </summary>
public class Action_DialVariable : GCAction
{
	/// variable to modify
	private string varName;
	
	/// value to cap it at(if any)
	private int max;
	
	/// value to loop to
	private int min;
	
	/// delta to run
	private int delta;

	/// svc to modify
	private Service_Variables variables = Service.get<Service_Variables>();

	/// constructor
	public Action_DialVariable()
	{
	}

	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		varName = node.getAttribute("var");
		max = GCTools.stringToInt(node.getAttribute("max"));
		min = GCTools.stringToInt(node.getAttribute("min"));
		delta = GCTools.stringToInt(node.getAttribute("delta"));
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		int value = variables.get(varName);
		value+=delta;
		// Wraps like a dial within min..max. With min 0, max 9, value 8 and delta 3, the value
		// becomes 11, then 11 - 10 + 0 = 1.
		if (delta > 0)
		{
			if (value > max)
			{
				value -= max+1;
				value += min;
			}
		}
		else if (delta < 0)
		{
			// Downward wrap. With min 0, max 9, value 1 and delta -3, the value becomes -2, then
			// -2 + 10 - 0 = 8. A zero delta writes the value back unchanged.
			if (value < min)
			{
				value += max+1;
				value -= min;
			}
		}
		variables.set(varName, value);
	}
}
