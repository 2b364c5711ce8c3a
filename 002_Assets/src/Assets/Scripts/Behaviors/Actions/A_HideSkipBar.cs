/// <summary>
/// Action to close the hint system
/// </summary>
public class Action_HideSkipBar : GCAction
{
	private Service_Hint hints = Service.get<Service_Hint>();

	public Action_HideSkipBar()
	{	
	}

	public override void activate()
	{
		base.activate();
		// Calls Service_Hint.PuzzleCompleted. No puzzle is named or checked here.
		hints.PuzzleCompleted();
	}
}
