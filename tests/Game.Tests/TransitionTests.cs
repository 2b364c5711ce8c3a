/*
 * Moves between scenes with clicks and long frame runs, and checks what transitions keep and
 * create. Activator state survives leaving and coming back. A portal scales open, closes, and
 * bursts to twice its size before loading the study. A transition to the current scene builds a
 * new scene instance.
 */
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
		// The bell's activated flag is restored with the scene, which is why the second click no
		// longer prints the bell line.
		Assert.True(bell.HasBeenActivated);
		Assert.DoesNotContain("The porch bell rings once", Play("click 200 600\nframes 5"));
	}

	[Fact]
	public void APortalOpensClosesAndBurstsIntoTheNextScene()
	{
		Visit("episode_0/portal");
		Assert.Null(GameObject.Find("portal_prefab"));

		Assert.Contains("The portal opens", Play("click 200 600\nframes 40"));
		GameObject portal = GameObject.Find("portal_prefab");
		Assert.Equal(1f, portal.transform.localScale.x, 2);
		Assert.NotNull(portal.GetComponentInChildren<MeshRenderer>().material);

		Assert.Contains("The portal closes", Play("click 200 200\nframes 40"));
		Assert.False(portal.activeSelf);

		Play("click 200 600\nframes 40\nclick 1100 400\nframes 20");
		Assert.Equal(2f, portal.transform.localScale.x, 1);
		Play("frames 150");
		Assert.Equal("episode_0/scene_study", Game.current.currentScene.id);
	}

	[Fact]
	public void ATransitionToTheCurrentSceneReloadsItAndOneWithoutAnInstanceLoadsItsScene()
	{
		Visit("episode_0/porch");
		Scene porch = Game.current.currentScene;
		Play("click 500 200\nframes 150");
		Assert.Equal("episode_0/scene_porch", Game.current.currentScene.id);
		Assert.NotSame(porch, Game.current.currentScene);

		// The last transition targets a scene with no instance. It must load without any exception
		// and report the id scene_lobby.
		Assert.DoesNotContain("Exception", Play("click 200 200\nframes 150"));
		Assert.Equal("scene_lobby", Game.current.currentScene.id);
	}
}
