/// <summary>
/// Action to change the music's mood
/// does a crossfade to the mood given by the "channel" attribute
/// </summary>
public class Action_ChangeMusicMood : GCAction
{
	/// index into cue value
	private int mood;
	
	/// constructor
	public Action_ChangeMusicMood()
	{
	}
	
	/// initialization
	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		// The "channel" attribute picks the mood index passed to MusicSound.crossFade. It defaults
		// to 0.
		mood = GCTools.stringToInt(node.getAttribute("channel", "0"));
	}
	
	/// run action
	public override void activate()
	{
		base.activate();
		MusicSound.crossFade(mood);
	}
}
