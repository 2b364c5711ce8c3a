/*
 * Checks the map window. Tapping a location before the click at 200,600 must not travel, while
 * after it the garden and the hub can be reached through the map.
 */
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	[Fact]
	public void TheMapOpensFromTheBarAndTravelsOnlyToPlacesThatWereSetAndBackToTheHub()
	{
		Visit("hub/hub");
		Play("tap UIManager/Camera/inventory/mapButton\nframes 30");
		Assert.NotNull(GameObject.Find("UIManager/Camera/map"));

		// Before the click at 200,600 the garden tap must not change scene, and closing the map
		// must remove it.
		Play("tap UIManager/Camera/map/locations/garden\nframes 30\ntap UIManager/Camera/map/closeButton\nframes 30");
		Assert.Equal("hub/scene_hub", Game.current.currentScene.id);
		Assert.Null(GameObject.Find("UIManager/Camera/map"));

		// This click must open the map by itself, and the same garden tap must now travel there.
		Play("click 200 600\nframes 30");
		Assert.NotNull(GameObject.Find("UIManager/Camera/map"));
		Assert.Contains("Roses line the garden path", Play("tap UIManager/Camera/map/locations/garden\nframes 150"));
		Assert.Equal("hub/scene_garden", Game.current.currentScene.id);

		Play("tap UIManager/Camera/inventory/mapButton\nframes 30");
		Assert.Contains("Back at the hub", Play("tap UIManager/Camera/map/locations/hub\nframes 150"));
		Assert.Equal("hub/scene_hub", Game.current.currentScene.id);
	}
}
