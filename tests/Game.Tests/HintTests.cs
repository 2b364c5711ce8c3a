/*
 * Buys hints for coins in the episode hint shop and the round shop, then checks that each use
 * spends one. A use may show a dialogue line, mark a target with a particle, start a boost, make
 * unfound items fade or find an item. Once none are left, tapping the hint button must open its
 * shop instead. Console commands set objective and item states before the episode hints are used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HintTests : GameTest
{
	static myProfile profile
	{
		get { return myProfileManager.currentProfile; }
	}

	/// <summary>
	/// Opens the in-game console with key C, types the command and presses Return. The printed
	/// output is thrown away.
	/// </summary>
	static void Console(string command)
	{
		Play("key C\nframes 30\ntype " + command + "\nkey Return\nframes 60");
	}

	static string Label(string path)
	{
		return GameObject.Find("UIManager/Camera/" + path).GetComponent<UILabel>().text;
	}

	static bool Open(string window)
	{
		return GuiManager.current.getGui(window).gameObject.activeInHierarchy;
	}

	// Out of the item, its button opens the shop, where `count` are bought for coins.
	static void Buy(string button, string shop, string template, int count)
	{
		Play("tap UIManager/Camera/" + button + "\nframes 30");
		Assert.True(Open(shop));
		// The shop template name carries a two-character prefix, so "0_obj_quest_hint" gives the
		// item "obj_quest_hint".
		InventoryItem item = profile.getItem(template.Substring(2));
		ulong coins = profile.NCurrency;
		for (int i = 0; i < count; i++)
		{
			Play("tap UIManager/Camera/" + shop + "/hints/dragPanel/PageGrid/PageTemplate(Clone)/" + template + "/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30");
		}
		// The quantity must equal count exactly, so the item must be at zero before the purchase.
		// If GetNonPremiumCost gave 20, buying 3 must take 60 coins.
		Assert.Equal(count, item.Quantity);
		Assert.Equal(coins - (ulong)(count * item.GetNonPremiumCost()), profile.NCurrency);
		Play("tap UIManager/Camera/" + shop + "/closeButton\nframes 30");
	}

	static GameObject Particle()
	{
		// Particles are found as root objects by name prefix. This gives null when none exists.
		return Host.Roots().FirstOrDefault(go => go.name.StartsWith("(Particle) "));
	}

	[Fact]
	public void HintsBoughtInTheirShopsPointTheWayAndEachUseSpendsOne()
	{
		// The 200 coins pay for the purchases below, and the forced hint is cleared so the hints
		// depend only on the objectives set next.
		profile.GrantNCurrency(200);
		profile.objectives.nextHintForced = string.Empty;
		Visit("episode_0/quest_objectives");
		Console("setobj q_obj_lamp 0");
		Console("setobj q_obj_door 0");
		Console("dropitem inv_key");
		Console("finditem inv_key");
		Play("click 200 600\nframes 10");
		Buy("inventory/episodehintButton", "hintshop", "0_obj_quest_hint", 3);
		// Three bought hints show as "3". The first use below shows the lamp objective and drops
		// the count to "2".
		Assert.Equal("3", Label("inventory/episodehintLabel"));

		Play("tap UIManager/Camera/inventory/episodehintButton\nframes 30");
		Assert.Equal("Light the lamp in the study", Label("dialogue_box/textLabel"));
		Assert.Equal("2", Label("inventory/episodehintLabel"));
		Play("tap UIManager/Camera/dialogue_box/ContinueButton\nframes 10\nclick 500 600\nframes 10\ntap UIManager/Camera/inventory/episodehintButton\nframes 10");
		// After the dialogue is closed and the click at 500,600, a second use must mark the door
		// with a particle instead of talking.
		Assert.Equal("(Particle) door", Particle().name);
		Console("setobj q_obj_lamp 0");

		Gui_InventoryBar.Instance.ShowMainBar();
		Play("frames 30");
		// The key's own hint button is clicked at its screen point, and that click must spend the
		// last episode hint.
		Transform key = Gui_InventoryBar.Instance.GetItem("inv_key").transform.Find("hintButton");
		Vector3 point = GameObject.Find("UIManager/Camera").camera.WorldToScreenPoint(key.position);
		Play("frames 60\nclick " + (int)point.x + " " + (int)point.y + "\nframes 30");
		Assert.Equal("A key lies under the attic floorboards", Label("dialogue_box/textLabel"));
		Assert.Equal(0, profile.getItem("obj_quest_hint").Quantity);
		// With no hints left, the bar button must open the hint shop.
		Play("tap UIManager/Camera/dialogue_box/ContinueButton\nframes 10\ntap UIManager/Camera/inventory/episodehintButton\nframes 30");
		Assert.True(Open("hintshop"));
		Play("tap UIManager/Camera/hintshop/closeButton\nframes 30");
		Console("dropitem inv_key");

		Visit("episode_0/hob");
		Play("click 1000 400\nframes 200");
		Service_RHog rhog = Service.get<Service_RHog>();
		Gui_RHogBar bar = (Gui_RHogBar)GuiManager.current.getGui("rhog_bar");
		Buy("rhog_bar/ComboHintButton", "hobshop", "1_obj_combo_hint", 1);
		Assert.Equal("1", bar.numCombo.text);
		Play("tap UIManager/Camera/rhog_bar/ComboHintButton\nframes 5");
		Assert.True(rhog.ComboBoostActive);
		Assert.True(bar.BoostBarEffect.particleSystem.isPlaying);
		Assert.Equal("0", bar.numCombo.text);
		// The boost is switched off by hand so it cannot affect the radar and bomb checks that
		// follow.
		rhog.ComboBoostActive = false;

		Buy("rhog_bar/RadarHintButton", "hobshop", "2_obj_radar_hint", 1);
		Play("tap UIManager/Camera/rhog_bar/RadarHintButton\nframes 5");
		// Every unfound RHItem must have its alpha tween enabled after the radar hint.
		Assert.All(rhog.getCurrentUnfoundItems().OfType<RHItem>(), item => Assert.True(item.GetComponentInChildren<TweenAlpha>().enabled));
		Assert.Equal("0", bar.numRadar.text);

		Play("tap UIManager/Camera/rhog_bar/GlassHintButton\nframes 90");
		Buy("rhog_bar/GlassHintButton", "hobshop", "0_obj_spyglass_hint", 1);
		Assert.Contains("A hint points the way", Play("tap UIManager/Camera/rhog_bar/GlassHintButton\nframes 5"));
		Assert.NotNull(Particle());
		Assert.Equal("0", bar.numGlass.text);

		Buy("rhog_bar/BombHintButton", "hobshop", "3_obj_bomb_hint", 1);
		int found = rhog.NumFoundItems;
		Play("tap UIManager/Camera/rhog_bar/BombHintButton\nframes 30");
		// A bomb hint must find exactly one more item.
		Assert.Equal(found + 1, rhog.NumFoundItems);
		Assert.Equal("0", bar.numBomb.text);
		Play("tap UIManager/Camera/rhog_bar/BombHintButton\nframes 30");
		Assert.True(Open("hobshop"));
		Play("tap UIManager/Camera/hobshop/closeButton\nframes 30");
		// The "r" console command skips the round, and the unranked result window is closed to get
		// back to the hob scene.
		Console("r");
		Play("frames 400\ntap UIManager/Camera/hob_unranked_complete/closeButton\nframes 200");
	}
}
