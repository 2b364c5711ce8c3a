using UnityEngine;
using Xunit;

public class TransitionTests : GameTest
{
	[Fact]
	public void LeavingASceneSavesItsStateAndReturningRestoresIt()
	{
		Visit("episode_0/porch");
		Assert.Contains("The porch bell rings once", Play("click 200 600\nframes 5"));

		string leaving = Play("click 1000 400\nframes 150");
		Assert.Contains("Off to the study", leaving);
		Assert.Equal("episode_0/scene_study", Game.current.currentScene.id);

		Visit("episode_0/porch");
		Activator bell = Game.current.currentScene.getChild("bell") as Activator;
		Assert.True(bell.HasBeenActivated);
		Assert.DoesNotContain("The porch bell rings once", Play("click 200 600\nframes 5"));
	}
}
