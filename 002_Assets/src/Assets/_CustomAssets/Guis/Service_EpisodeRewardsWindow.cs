/// <summary>
/// Holds pending episode reward data; when no episode ID was set, EpisodeID falls back to the
/// current game instance if that instance is an episode, and to null otherwise.
/// </summary>
public class Service_EpisodeRewardsWindow : Service
{
	public string rewardItems = string.Empty;
	public string scriptID = string.Empty;

	private string episodeID;
	public string EpisodeID
	{
		get
		{
			if (episodeID == null && EpisodeManager.IsEpisode(Game.current.CurrentInstance))
			{
				return Game.current.CurrentInstance;
			}
			return episodeID;
		}
		set
		{
			episodeID = value;
		}
	}

	public void Reset()
	{
		rewardItems = string.Empty;
		scriptID = string.Empty;
		episodeID = null;
	}
}
