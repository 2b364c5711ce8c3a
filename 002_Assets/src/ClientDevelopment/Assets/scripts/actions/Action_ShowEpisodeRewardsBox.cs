/*
 * Fills the episode rewards window service with the unlocks string and script id, then activates
 * it.
 */
using UnityEngine;

public class Action_ShowEpisodeRewardsBox : GCAction
{
    private string scriptID;
    private string unlocks;
    private Service_EpisodeRewardsWindow episodeRewardsSvc = Service.get<Service_EpisodeRewardsWindow>();

    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
        unlocks = node.getAttribute("unlocks");
        scriptID = node.getAttribute("script");
    }

    public override void activate()
    {
        base.activate();    
        episodeRewardsSvc.rewardItems = unlocks;
        episodeRewardsSvc.scriptID = scriptID;
        // If no episode id was set on the service beforehand, it falls back to episode_0, so the
        // id is never empty when activate runs.
        if (string.IsNullOrEmpty(episodeRewardsSvc.EpisodeID)) episodeRewardsSvc.EpisodeID = "episode_0";
        episodeRewardsSvc.activate();
    }
}
