/// <summary>
/// Usable while RHog is active; activation turns on the combo boost and always succeeds.
/// </summary>
public class Powerup_Combo : Powerup
{
	public override bool CanBeUsed
	{
		get { return Service.get<Service_RHog>().isActive; }
	}

	public override bool Activate()
	{
		Service.get<Service_RHog>().ComboBoostActive = true;
		return true;
	}
}
