/// <summary>
/// Usable while RHog is active. Activation highlights each unfound item that is an RHItem and
/// returns true only if at least one was highlighted.
/// </summary>
public class Powerup_Radar : Powerup
{
	public override bool CanBeUsed
	{
		get { return Service.get<Service_RHog>().isActive; }
	}

	public override bool Activate()
	{
		bool pinged = false;
		foreach (object item in Service.get<Service_RHog>().getCurrentUnfoundItems())
		{
			if (item is RHItem)
			{
				((RHItem)item).DoHighlightEffect();
				pinged = true;
			}
		}
		return pinged;
	}
}
