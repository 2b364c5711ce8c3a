using UnityEngine;
using Xunit;

public class PanTests : GameTest
{
	static float CameraX()
	{
		return Game.current.gameCamera.transform.localPosition.x;
	}

	[Fact]
	public void AWideScenePansByDragActionsAndMessagesUnlessLocked()
	{
		Visit("episode_0/gallery");
		Assert.Equal(0f, CameraX());

		Assert.Contains("The gallery stops sliding", Play("drag 900 400 500 400\nframes 5"));
		Assert.Equal(400f, CameraX());

		Assert.Contains("A rope blocks the way", Play("click 200 100"));
		Assert.DoesNotContain("The gallery stops sliding", Play("drag 900 400 500 400\nframes 5"));
		Assert.Equal(400f, CameraX());

		Play("click 500 100\nframes 5");
		Assert.Equal(1280f, CameraX());
		Play("send \"Game Manager\" PanLeft\nframes 30");
		Assert.Equal(0f, CameraX());
		Play("send \"Game Manager\" PanRight\nframes 30");
		Assert.Equal(1280f, CameraX());
	}
}
