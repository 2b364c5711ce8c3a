/// <summary>
/// Always usable; activation returns the objectives' attemptHint(false) result.
/// </summary>
public class Powerup_Hint : Powerup
{
	public override bool CanBeUsed
	{
		get { return true; }
	}

	public override bool Activate()
	{
		return myProfileManager.currentProfile.objectives.attemptHint(false);
	}
}
