/// <summary>
/// Usable only while the RHog service is active; activation runs the objectives' bomb hint.
/// </summary>
public class Powerup_Bomb : Powerup
{
	public override bool CanBeUsed
	{
		get { return Service.get<Service_RHog>().isActive; }
	}

	public override bool Activate()
	{
		return myProfileManager.currentProfile.objectives.doRhogBombHint();
	}
}
