using UnityEngine;
using Xunit;

public class StartTests : Engine
{
	[Fact]
	public void BootReachesTheFirstSceneAndItsDoorLeadsToTheStudy()
	{
		Boot.Start();
		Host.Frames(150);
		Scene scene = Object.FindObjectOfType<Scene>();
		Assert.Equal("episode_0/scene_tutorial", scene.id);
		Assert.Equal(GameObject.Find("MainScene").transform, scene.transform.parent);
		Assert.NotNull(scene.transform.Find("desk"));
		Assert.NotNull(scene.transform.Find("door"));
		Assert.Contains("The tutorial begins", log.ToString());

		string output = Play("click 1000 400\nframes 120");
		Assert.Contains("The door creaks open", output);
		scene = Object.FindObjectOfType<Scene>();
		Assert.Equal("episode_0/scene_study", scene.id);
		Assert.NotNull(scene.transform.Find("bookcase"));
		Assert.Contains("The study is quiet", output);
	}
}
