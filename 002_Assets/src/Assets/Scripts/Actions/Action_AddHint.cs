/// <summary>
/// Action to add a request to the RHOG bar to give a hint
/// </summary>
public class Action_AddHint : GCAction
{
    public Action_AddHint()
    {
    }

    /// Run the request
    public override void activate()
    {
        ((Gui_RHogBar)GuiManager.current.getGui("rhog_bar")).GiveTutorialHint();
    }

}
