/*
 * Checks how items move between the scene and the inventory and how the inventory bar follows.
 * Hidden items must be found by clicks and end IN_HAND, leave the bar, or stay NO_LONGER_NEEDED.
 * Scene actions change item status and quantity, and using an item from the bar must apply it only
 * once it is ready. Dragging items from the bar must work only on the workzone that takes them.
 * The At helper turns a bar item into a screen point for click and drag commands.
 */
using System;
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
	static Inventory inventory
	{
		get { return myProfileManager.currentProfile.inventory; }
	}

	static string At(string item)
	{
		// The bar item's world position is projected by the UI camera and cut to whole pixels:
		// (412.7, 88.2) becomes "412 88".
		Vector3 point = GameObject.Find("UIManager/Camera").camera.WorldToScreenPoint(Gui_InventoryBar.Instance.GetItem(item).transform.position);
		return (int)point.x + " " + (int)point.y;
	}

	static void Enter(string scene)
	{
		// Visit retries only when the id's ending is wrong. This checks the exact id and visits
		// again, so up to four scene changes can be sent.
		Visit("episode_0/" + scene);
		if (Game.current.currentScene.id != "episode_0/scene_" + scene)
		{
			Visit("episode_0/" + scene);
		}
	}

	[Fact]
	public void ClickedHiddenItemsFlourishAndGoIntoTheInventory()
	{
		Enter("attic");
		Assert.Equal(ItemStatus.TO_BE_FOUND, inventory.getItemByName("inv_key").Status);
		Gui_InventoryBarBlueprintTemplate blueprint = Gui_InventoryBar.Instance.GetItem("inv_key").GetComponent<Gui_InventoryBarBlueprintTemplate>();
		Assert.NotNull(blueprint);

		// The click at 150,650 comes before the tap on the blueprint's button, and 55 frames pass
		// before the listener check.
		string output = Play("click 150 650\nframes 5\ntap UIManager/Camera/inventory/MainBar/bar/inventoryBar/grid/" + blueprint.name + "/mainButton\nframes 55");
		UIEventListener.BoolDelegate press = UIEventListener.Get(UICamera.genericEventHandler).onPress;
		// The blueprint must no longer listen to the generic press handler, either because no
		// handler is set or because none of its targets is the blueprint.
		Assert.True(press == null || Array.TrueForAll(press.GetInvocationList(), listener => listener.Target != (object)blueprint));
		output += Play("click 350 650\nframes 60\nclick 550 650\nframes 60\nclick 750 650\nframes 30");
		Assert.Contains("A key under the floorboard", output);
		Assert.Contains("The key is found", output);
		// Splitting on the phrase gives one more part than there are matches, so this requires
		// exactly three finds.
		Assert.Equal(3, output.Split("Something is found").Length - 1);
		Assert.Contains("A scrap of paper", output);
		// The found key stays in the scene, but its scale must be zero.
		Assert.Equal(Vector3.zero, Game.current.currentScene.getChild("inv_key").transform.localScale);
		Assert.Equal(ItemStatus.IN_HAND, inventory.getItemByName("inv_key").Status);
		Assert.Equal(ItemStatus.IN_HAND, inventory.getItemByName("inv_candle").Status);
		Assert.Equal(ItemStatus.NO_LONGER_NEEDED, inventory.getItemByName("inv_letter").Status);
		Assert.NotNull(Gui_InventoryBar.Instance.GetItem("inv_key").GetComponent<Gui_InventoryBarItemTemplate>());
		// The letter is NO_LONGER_NEEDED, so it must have no entry in the bar.
		Assert.Null(Gui_InventoryBar.Instance.GetItem("inv_letter"));

		Play("frames 200");
		Assert.DoesNotContain("Showing!", Visit("episode_0/study"));
		Enter("attic");
		// Found items must not be found again on return, and the found candle must stay hidden.
		Assert.DoesNotContain("found", Play("click 150 650\nframes 60\nclick 350 650\nframes 60"));
		Assert.False(Game.current.currentScene.getChild("inv_candle").visible);
	}

	[Fact]
	public void ActionsChangeTheInventoryAndTheBarShowsIt()
	{
		Enter("cellar");
		Play("click 200 600\nframes 30");
		InventoryItem lamp = inventory.getItemByName("inv_lamp");
		Assert.Equal(ItemStatus.IN_HAND, lamp.Status);
		// The lamp is in hand but clicking it must not light the cellar yet.
		Assert.DoesNotContain("The lamp lights the cellar", Play("click " + At("inv_lamp")));

		Play("click 500 600\nclick 800 600\nframes 30");
		// The two clicks must raise the lamp to two and put the thimble in the bar as a blueprint.
		Assert.Equal(2, lamp.Quantity);
		Assert.NotNull(Gui_InventoryBar.Instance.GetItem("inv_thimble").GetComponent<Gui_InventoryBarBlueprintTemplate>());

		Play("click 1100 600\nframes 60\nclick 200 300\nclick 500 300\nclick 800 300\nframes 30");
		Assert.Equal(ItemStatus.IN_HAND, inventory.getItemByName("inv_coin").Status);
		Assert.Equal(ItemStatus.NO_LONGER_NEEDED, inventory.getItemByName("inv_rope").Status);
		// The thimble must go back to NOT_YET_FOUND and leave the bar along with the used rope.
		Assert.Equal(ItemStatus.NOT_YET_FOUND, inventory.getItemByName("inv_thimble").Status);
		Assert.Null(Gui_InventoryBar.Instance.GetItem("inv_rope"));
		Assert.Null(Gui_InventoryBar.Instance.GetItem("inv_thimble"));
		InventoryCache gears = (InventoryCache)inventory.getItemByName("inv_gears");
		// The gears are an InventoryCache that must count 2 and be listed among IN_HAND items.
		Assert.Equal(2, gears.count);
		Assert.Contains(gears, Service.get<Service_Inventory>().getItemsByStatus(ItemStatus.IN_HAND));

		Assert.Contains("The lamp lights the cellar", Play("click " + At("inv_lamp")));
		// Using the lamp must spend one of the two.
		Assert.Equal(1, lamp.Quantity);

		Assert.Contains("The torch lights the cellar", Play("click " + At("inv_torch")));
		Assert.Contains("The torch lights the cellar", Play("click " + At("inv_torch")));
		// The torch must work twice and stay IN_HAND, so using it must not spend it.
		Assert.Equal(ItemStatus.IN_HAND, inventory.getItemByName("inv_torch").Status);
	}

	[Fact]
	public void ItemsDraggedFromTheBarAreUsedOnTheRightWorkzone()
	{
		Enter("workshop");
		Scene scene = Game.current.currentScene;

		// A rejected drop must leave nothing in hand and the wrench not hiding in the bar.
		Assert.Contains("That does not fit the machine", Play("drag " + At("inv_wrench") + " 200 600\nframes 5"));
		Assert.Null(Game.current.guiManager.getItemInHand());
		Assert.False(Gui_InventoryBar.Instance.GetItem("inv_wrench").GetComponent<Gui_InventoryBarItemTemplate>().HidingObject);

		Assert.Contains("The machine hums", Play("drag " + At("inv_oilcan") + " 200 600\nframes 5"));
		Assert.Equal(ItemStatus.NO_LONGER_NEEDED, inventory.getItemByName("inv_oilcan").Status);
		Assert.Null(Gui_InventoryBar.Instance.GetItem("inv_oilcan"));

		// The wrench must not work at 500,600 yet. It must work only after the click at 150,250
		// and the bar toggle that follow.
		Assert.DoesNotContain("The vice is tight", Play("frames 30\ndrag " + At("inv_wrench") + " 500 600\nframes 5"));
		Play("click 150 250");
		Assert.False(scene.getChild("door").ActiveEnabled);
		Play("tap UIManager/Camera/inventory/ToggleButton\nframes 30");
		Assert.Contains("The vice is tight", Play("drag " + At("inv_wrench") + " 500 600\nframes 5"));
		// The stuck-door message must come from these two clicks, after the door was found
		// disabled above.
		Assert.Contains("The workshop door is stuck", Play("click 1150 200\nclick 1000 500"));
		Assert.Contains("The oil is wiped up", Play("click 450 250"));
		Assert.False(scene.getChild("oil_drop").ActiveEnabled);
	}
}
