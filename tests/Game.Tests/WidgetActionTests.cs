/*
 * Clicks a series of activators in the widgets scene and checks the widget actions they run:
 * hiding and showing, fading, swapping textures and sprites, changing layer, scaling a portal,
 * toggling particles, tinting, and exclusive focus. Missing targets and widgets are logged without
 * stopping the remaining actions, since the gong still turns back on after those errors.
 */
using UnityEngine;
using Xunit;

public class WidgetActionTests : GameTest
{
	[Fact]
	public void ClickedActivatorsHideFadeRepaintMoveAnimateLightAndFocusTheSceneWidgets()
	{
		Visit("episode_0/widgets");
		Scene scene = Game.current.currentScene;
		Widget vase = scene.getWidgetByPath("vase");

		// While the gong is disabled, clicking it at 125 675 does not ring the bell.
		Assert.DoesNotContain("The bell rings", Play("click 70 150\nclick 125 675\nclick 325 675"));
		Assert.False(scene.getWidgetByPath("gong").ActiveEnabled);
		Assert.False(vase.graphic.enabled);
		Assert.False(scene.getWidgetByPath("clock").visible);
		string oops = Play("click 1150 300");
		Assert.Contains("Couldn't find target 'belfry'", oops);
		Assert.Contains("Couldn't find widget 'urn'", oops);
		Assert.True(scene.getWidgetByPath("gong").ActiveEnabled);
		Assert.Contains("The bell rings", Play("click 190 150\nclick 125 675"));
		Assert.True(vase.graphic.enabled);

		Play("click 310 150\nframes 15");
		// After 15 frames the fades are only partway, hence the ranges. Sixty more frames finish
		// the mist fade at full alpha.
		Assert.InRange(scene.getWidgetByPath("ghost").alpha, 0.4f, 0.7f);
		Assert.InRange(scene.getWidgetByPath("mist").alpha, 0.2f, 0.35f);
		Play("frames 60");
		Assert.Equal(1f, scene.getWidgetByPath("mist").alpha);

		Play("click 430 150\nclick 550 150");
		Assert.Equal("portrait_night", scene.getWidgetByPath("portrait").graphic.mainTexture.name);
		Assert.Equal("arrow_right", ((UISprite)scene.getWidgetByPath("arrow").graphic).spriteName);
		Assert.Equal(LayerMask.NameToLayer("Foreground"), scene.getWidgetByPath("clock").graphic.gameObject.layer);
		Assert.False(scene.getWidgetByPath("lantern").gameObject.activeSelf);

		Transform portal = GameObject.Find("portal_prefab").transform;
		Play("click 670 150\nframes 15");
		Assert.InRange(portal.localScale.x, 0.4f, 0.6f);

		Widget sparkle = scene.getWidgetByPath("sparkle");
		Assert.Equal(0.5f, sparkle.alpha);
		Play("click 790 150\nframes 2");
		ParticleEmitter emitter = sparkle.GetComponentInChildren<ParticleEmitter>();
		Assert.True(sparkle.visible && sparkle.ActiveEnabled && emitter.emit);
		Play("click 910 150\nframes 2");
		Assert.False(sparkle.visible || sparkle.ActiveEnabled || emitter.emit);

		Assert.DoesNotContain("Error", Play("click 1030 150"));
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), vase.graphic.color);

		Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
		// While the lock widget holds exclusive focus, other clicks such as the gong are ignored.
		// The click at 1125 475 releases the focus.
		Assert.DoesNotContain("The bell rings", Play("click 1150 150\nclick 125 675"));
		Assert.Same(scene.getWidgetByPath("lock"), exclusivity.getCurrentWidget());
		Assert.Contains("The bell rings", Play("click 1125 475\nclick 125 675"));
		Assert.Null(exclusivity.getCurrentWidget());
	}
}
