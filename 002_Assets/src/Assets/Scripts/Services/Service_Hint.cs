/// <summary>
/// Tracks a skip bar. startSkipPuzzle stores a script and optional item. skip uses one item unless
/// free or no item was given, and returns early when the item's quantity is 0; otherwise it turns
/// the bar off and runs the script. Completion or a scene change also turns the bar off. HintActive
/// reports whether the RHog hint was used.
/// </summary>
public class Service_Hint : Service
{
	private bool skipBarOn;
	private string skipScriptID;
	private InventoryItem skipItem;

	public bool HintActive
	{
		get { return Service.get<Service_RHog>().HintWasUsed; }
	}

	public void UseRHogInstantHint()
	{
		myProfileManager.currentProfile.objectives.attemptHint(false);
	}

	public void startSkipPuzzle(Point2D barLocation, string scriptID, InventoryItem itemForPurchase)
	{
		skipBarOn = true;
		skipScriptID = scriptID;
		skipItem = itemForPurchase;
	}

	public bool isSkipBarOn()
	{
		return skipBarOn;
	}

	public void skip(bool free)
	{
		if (!free && skipItem != null)
		{
			if (skipItem.Quantity == 0)
			{
				return;
			}
			skipItem.UseItem();
		}
		skipBarOn = false;
		Service.get<Service_Scripting>().runScript(skipScriptID);
	}

	public void PuzzleCompleted()
	{
		skipBarOn = false;
	}

	public override void sceneChange()
	{
		skipBarOn = false;
	}
}
