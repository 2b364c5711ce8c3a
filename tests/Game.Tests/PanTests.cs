/*
 * Checks the game camera after scripted input: a wide scene pans under drags, clicks and
 * PanLeft/PanRight messages, and two injected touches zoom the orthographic camera until the next
 * scene. Each assertion reads state off Game.current after a Play script has run its frames.
 */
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

	/// <summary>
	/// Places two touches symmetric about x 640 that are `to` pixels apart and were `from` apart a
	/// frame earlier. For example, Pinch(200, 1200) puts them at 40 and 1240 with deltas -500 and
	/// +500, so they came from 540 and 740.
	/// </summary>
	static void Pinch(float from, float to)
	{
		Touch left = new Touch();
		left.phase = TouchPhase.Moved;
		left.position = new Vector2(640f - to / 2f, 400f);
		left.deltaPosition = new Vector2((from - to) / 2f, 0f);
		// Touch is a struct, so right starts as a copy of left, and changing it leaves left alone.
		Touch right = left;
		right.position = new Vector2(640f + to / 2f, 400f);
		right.deltaPosition = new Vector2((to - from) / 2f, 0f);
		Input.SetTouches(left, right);
	}

	[Fact]
	public void TwoTouchesZoomTheCameraWithinItsLimitsUntilTheNextScene()
	{
		Visit("episode_0/porch");
		Camera camera = Game.current.gameCamera.cachedCamera;
		float full = camera.orthographicSize;

		Pinch(200f, 1200f);
		Play("frames 30");
		Assert.True(Main.instance.Pinching);
		float zoomed = camera.orthographicSize;
		Assert.InRange(zoomed, full * 0.5f, full - 1f);

		Pinch(1200f, 200f);
		Play("frames 60");
		Assert.Equal(full, camera.orthographicSize);

		Pinch(200f, 1200f);
		Play("frames 30");
		Input.SetTouches();
		Play("frames 1");
		Assert.False(Main.instance.Pinching);
		Assert.Equal(zoomed, camera.orthographicSize, 3);
		Visit("episode_0/study");
		Assert.Equal(full, camera.orthographicSize);
	}
}
