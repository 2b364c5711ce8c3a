/*
 * Opens the drawer and safe subscenes and checks that clicks while a subscene is open don't reach
 * the scene's other widgets. The close button is inactive while the safe is locked and closes it
 * after a further click inside. Leaving the scene with a subscene open deactivates the subscene
 * panel.
 */
using Xunit;

public class SubSceneTests : GameTest
{
	[Fact]
	public void SubscenesTakeTheirOwnClicksStayShutWhileLockedAndCloseWithTheirScene()
	{
		Visit("episode_0/subscenes");

		Assert.Contains("A subscene opened", Play("click 200 600\nframes 5"));
		Assert.Equal("drawer", Game.current.currentScene.currentSubScene.id);
		Assert.DoesNotContain("Couldn't find widget", Play("click 450 520\nframes 5\nclick 800 600\nframes 5"));
		Assert.Equal("drawer", Game.current.currentScene.currentSubScene.id);
		string inside = Play("click 1030 160\nframes 5");
		Assert.Contains("A letter lies in the drawer", inside);
		Assert.Contains("The drawer closed", inside);
		Assert.Null(Game.current.currentScene.currentSubScene);

		Play("click 500 600\nframes 5");
		Assert.Contains("no active GameObject", Play("tap UIManager/Camera/subscene_panel/closeButton"));
		Assert.Equal("safe", Game.current.currentScene.currentSubScene.id);
		Play("click 440 450\nframes 5\ntap UIManager/Camera/subscene_panel/closeButton\nframes 5");
		Assert.Null(Game.current.currentScene.currentSubScene);

		Play("click 200 600\nframes 5");
		Visit("episode_0/study");
		Assert.Contains("no active GameObject", Play("tree UIManager/Camera/subscene_panel"));
	}
}
