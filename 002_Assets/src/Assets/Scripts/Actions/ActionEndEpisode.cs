/// <summary>
/// Action to mark the episode as completed.
/// </summary>
public class Action_EndEpisode : GCAction
{
    /// constructor
    public Action_EndEpisode()
    {
    }

    /// <summary>
    /// Marks the episode as completed.
    /// </summary>
    public override void activate()
    {
        base.activate();

        // Only instances that EpisodeManager recognises as episodes are marked complete. Any other
        // instance leaves the profile untouched.
        if (EpisodeManager.IsEpisode(Game.current.CurrentInstance))
            myProfileManager.currentProfile.CompleteEpisode(Game.current.CurrentInstance, true);
    }
}
