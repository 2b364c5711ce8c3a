/*
 * Checks that the booted game fixture, received through the constructor, names the tutorial as the
 * first scene. Clicking the tutorial door must then switch the current scene to the study, with
 * both scenes' log lines in the output.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	readonly Game_Booted game;

	public StartTests(Game_Booted game)
	{
		this.game = game;
	}

	[Fact]
	public void BootReachesTheFirstSceneAndItsDoorLeadsToTheStudy()
	{
		Assert.Equal("episode_0/scene_tutorial", game.firstScene);
		Assert.Contains("The tutorial begins", game.bootLog);

		Visit("episode_0/tutorial");
		Scene scene = Game.current.currentScene;
		Assert.Equal("episode_0/scene_tutorial", scene.id);
		Assert.Equal(GameObject.Find("MainScene").transform, scene.transform.parent);
		Assert.NotNull(scene.transform.Find("desk"));
		Assert.NotNull(scene.transform.Find("door"));

		string output = Play("click 1000 400\nframes 120");
		Assert.Contains("The door creaks open", output);
		scene = Game.current.currentScene;
		Assert.Equal("episode_0/scene_study", scene.id);
		Assert.NotNull(scene.transform.Find("bookcase"));
		Assert.Contains("The study is quiet", output);
	}
}
