/*
 * Exercises standalone behaviours on the Engine base with no game scene: a UV flipbook, an
 * animating bump map, and a button that sends and receives messages. The constructor rounds
 * Time.time up to a whole second so that frame indices derived from time are predictable.
 */
using UnityEngine;
using Xunit;

public class StandardScriptsTests : Engine
{
	public StandardScriptsTests()
	{
		Time.time = Mathf.Ceil(Time.time);
	}

	[Fact]
	public void FlipbookStepsOverItsFramesAndStopsAfterTheLastUnlessLooping()
	{
		// A 0.25 s step at 4 frames per second advances exactly one tile per Host.Frame. On the
		// 2x2 sheet the offsets run (0,0.5), (0.5,0.5), then on to (0.5,0). After that last tile,
		// playback stops and the offset holds.
		Host.Step = 0.25f;
		GameObject quad = new GameObject("Quad", typeof(MeshRenderer));
		UvFlipbookAnimator flipbook = quad.AddComponent<UvFlipbookAnimator>();
		flipbook.uvAnimationTileX = 2;
		flipbook.uvAnimationTileY = 2;
		flipbook.framesPerSecond = 4f;
		Material material = quad.renderer.material;

		Host.Frame();
		Assert.Equal(new Vector2(0f, 0.5f), material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureScale("_MainTex"));
		Host.Frame();
		Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureOffset("_MainTex"));
		Host.Frames(2);
		Assert.Equal(new Vector2(0.5f, 0f), material.GetTextureOffset("_MainTex"));
		Assert.False(flipbook.playing);
		Host.Frames(2);
		Assert.Equal(new Vector2(0.5f, 0f), material.GetTextureOffset("_MainTex"));

		flipbook.loop = true;
		flipbook.playing = true;
		// With loop set, five more frames wrap past the last tile back to the first.
		Host.Frames(5);
		Assert.True(flipbook.playing);
		Assert.Equal(new Vector2(0f, 0.5f), material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void AnimatingTextureCyclesTheBumpMapWithoutEnd()
	{
		Host.Step = 0.25f;
		Play("add Water MeshRenderer AnimatingTexture");
		GameObject water = GameObject.Find("Water");
		AnimatingTexture texture = water.GetComponent<AnimatingTexture>();
		texture.uvAnimationTileX = 3;
		texture.framesPerSecond = 4f;
		// Time.time is a whole number of seconds, so after two 0.25 s steps the tile is (seconds*4
		// + 2) mod 3. At 7 s that is 30 mod 3 = 0. One more frame gives the next tile, and three
		// frames in all wrap back to the first.
		int frame = ((int)Time.time * 4 + 2) % 3;
		Host.Frames(2);
		Assert.Equal(new Vector2(frame / 3f, 0f), water.renderer.material.GetTextureOffset("_BumpMap"));
		Host.Frame();
		Assert.Equal(new Vector2((frame + 1) % 3 / 3f, 0f), water.renderer.material.GetTextureOffset("_BumpMap"));
		Host.Frames(2);
		Assert.Equal(new Vector2(frame / 3f, 0f), water.renderer.material.GetTextureOffset("_BumpMap"));
		Assert.Equal(new Vector2(0f, 0f), water.renderer.material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void ConnectButtonSendsItsMessageAndTheEventsLog()
	{
		string output = Play("add Button JSUseExample\nclick 100 700\nclick 100 300\nsend Button PlayerConnectd\nsend Button PlayerDisconected");
		// Splitting on the message and subtracting one counts how often it appears, so exactly one
		// of the two clicks reports a missing receiver.
		Assert.Equal(1, output.Split("SendMessage ConnectToPlaySertivce has no receiver!").Length - 1);
		Assert.Contains("Player Connected Event received", output);
		Assert.Contains("Player Disconected Event received", output);
	}
}
