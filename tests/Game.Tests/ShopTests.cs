/*
 * Drives the shop, storage, energy, promo and collections windows by tapping full UIManager/Camera
 * hierarchy paths through Play. Each test then reads labels, the current profile's item quantities
 * and its two currencies. Tests set the coin balance first with Coins, so later price arithmetic
 * is exact. Bought items go through the confirm_purchase window. Real-money products credit
 * nothing until AndroidInAppPurchaseManager.SetPurchase names them. Window looks up GUI roots by
 * id for assertions, so its ids and the tapped paths must name the same objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static myProfile profile
	{
		get { return myProfileManager.currentProfile; }
	}

	static Transform Window(string id)
	{
		return GuiManager.current.getGui(id).transform;
	}

	/// <summary>
	/// Sets the coin balance to exactly the given amount. The whole current balance is spent first,
	/// so the grant is not added on top of coins left from earlier tests.
	/// </summary>
	static void Coins(int coins)
	{
		profile.SpendNCurrency(profile.NCurrency);
		profile.GrantNCurrency((ulong)coins);
	}

	[Fact]
	public void GameCurrencyBuysShopItemsAfterConfirmingAndRealMoneyPaysOnlyWhenBilled()
	{
		// With 50 coins the 40-coin lantern is affordable and leaves 10, which the later compass
		// tap must fail to cover.
		Coins(50);
		Play("tap UIManager/Camera/inventory/shopButton\nframes 30");
		Transform page = Window("shop").Find("tools/dragPanel/PageGrid/PageTemplate(Clone)");
		Assert.Equal("¢ 40", page.Find("0_shop_lantern/buyButton/Label").GetComponent<UILabel>().text);
		// Tapping buyButton alone only opens the confirmation window. The lantern count is read
		// before confirming, so the +1 check holds whatever the profile already owned.
		Play("tap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_lantern/buyButton\nframes 30");
		Assert.Equal("A lantern for dark rooms", Window("confirm_purchase").Find("descLabel").GetComponent<UILabel>().text);
		int lanterns = profile.getItem("shop_lantern").Quantity;
		Play("tap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30");
		Assert.Equal(lanterns + 1, profile.getItem("shop_lantern").Quantity);
		Assert.Equal(10UL, profile.NCurrency);

		// The compass costs more than the 10 remaining coins. The tap therefore buys nothing and
		// opens the currency store on its coins tab instead.
		Play("tap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/1_shop_compass/buyButton\nframes 30");
		Assert.Equal(0, profile.getItem("shop_compass").Quantity);
		Assert.Equal(10UL, profile.NCurrency);
		Assert.True(Window("currency_store_window").gameObject.activeInHierarchy);
		Assert.True(Window("currency_store_window").Find("coins/dragPanel").gameObject.activeSelf);

		// The first chest tap comes before any purchase is registered, so the diamond balance must
		// stay the same. SetPurchase then lets the second tap credit the chest's 550 diamonds.
		ulong diamonds = profile.PCurrency;
		string chest = "tap UIManager/Camera/currency_store_window/diamonds/dragPanel/PageGrid/PageTemplate(Clone)/000500002_shop_diamond_chest/buyButton\nframes 30";
		Play("tap UIManager/Camera/currency_store_window/diamondsTab\nframes 5\n" + chest);
		Assert.False(Window("currency_store_window").Find("coins/dragPanel").gameObject.activeSelf);
		Assert.Equal(diamonds, profile.PCurrency);
		AndroidInAppPurchaseManager.SetPurchase("shop_diamond_chest");
		Play(chest);
		Assert.Equal(diamonds + 550, profile.PCurrency);
		// The small coin pack adds 100 coins to the 10 left, giving 110, and leaves the diamonds
		// untouched.
		AndroidInAppPurchaseManager.SetPurchase("shop_coins_small");
		Play("tap UIManager/Camera/currency_store_window/coinsTab\nframes 5\ntap UIManager/Camera/currency_store_window/coins/dragPanel/PageGrid/PageTemplate(Clone)/000100001_shop_coins_small/buyButton\nframes 30");
		Assert.Equal(110UL, profile.NCurrency);
		Assert.Equal(diamonds + 550, profile.PCurrency);
		Play("tap UIManager/Camera/currency_store_window/closeButton\nframes 30");

		// The magnifier label shows 3 and is paid in diamonds. Buying it drops the 550 gained
		// above to 547, while coins stay at 110.
		Assert.Equal("3", page.Find("5_shop_magnifier/buyButton/Label").GetComponent<UILabel>().text);
		int magnifiers = profile.getItem("shop_magnifier").Quantity;
		Play("tap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/5_shop_magnifier/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30");
		Assert.Equal(magnifiers + 1, profile.getItem("shop_magnifier").Quantity);
		Assert.Equal(diamonds + 547, profile.PCurrency);
		Assert.Equal(110UL, profile.NCurrency);
		Play("tap UIManager/Camera/shop/closeButton\nframes 30");
	}

	[Fact]
	public void TheStorageListsTheBoughtItemsInHand()
	{
		// Exactly the lantern's 40-coin price, so one lantern is bought and it is the only held
		// item the storage page can list.
		Coins(40);
		Play("tap UIManager/Camera/inventory/shopButton\nframes 30\ntap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_lantern/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30\ntap UIManager/Camera/shop/closeButton\nframes 30");
		Assert.Equal(ItemStatus.IN_HAND, profile.getItem("shop_lantern").Status);
		Play("tap UIManager/Camera/inventory/storageButton\nframes 30");
		Transform page = Window("storage").Find("tools/dragPanel/PageGrid/PageTemplate(Clone)");
		Assert.True(Window("storage").gameObject.activeInHierarchy);
		// The storage page shows one template per held item, so a single child means only the
		// lantern.
		Assert.Equal(1, page.childCount);
		Gui_StorageItemTemplate lantern = page.GetChild(0).GetComponent<Gui_StorageItemTemplate>();
		Assert.Equal("shop_lantern", lantern.Item.name);
		Assert.Equal(profile.getItem("shop_lantern").Quantity.ToString(), lantern.quantityLabel.text);
		Play("tap UIManager/Camera/storage/closeButton\nframes 30");
		Assert.False(Window("storage").gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheEnergyStoreOpensFromTheSceneKeepsEnergyUpToItsMaximumAndThePromoStaysUnpaid()
	{
		// Clicking the tea sign in the scene opens the energy menu directly, without going through
		// the inventory bar.
		Visit("episode_0/shop");
		Coins(30);
		string o = Play("click 200 600\nframes 30");
		Assert.Contains("The tea sign is clicked", o);
		Assert.True(Window("energy_menu").gameObject.activeInHierarchy);
		string buy = "tap UIManager/Camera/energy_menu/energy/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_energy_tea/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30\n";
		InventoryItem tea = profile.getItem("shop_energy_tea");
		int before = tea.Quantity;
		// Three buy sequences are played, but tea stops at 2, the maximum shown as 2/2, and its
		// buy button is disabled. Only the buys that succeeded are charged, at 5 coins each.
		// Starting from 0 tea, the balance ends at 30 - 5 * 2 = 20.
		Play(buy + buy + buy);
		Assert.Equal(2, tea.Quantity);
		Assert.Equal("2/2", Window("energy_menu").Find("energy/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_energy_tea/quantityLabel").GetComponent<UILabel>().text);
		Assert.False(Window("energy_menu").Find("energy/dragPanel/PageGrid/PageTemplate(Clone)/0_shop_energy_tea/buyButton").GetComponent<UIButton>().isEnabled);
		Assert.Equal((ulong)(30 - 5 * (2 - before)), profile.NCurrency);
		Play("tap UIManager/Camera/energy_menu/closeButton\nframes 30");

		ulong diamonds = profile.PCurrency;
		// The key presses and the typed text enter promo1, and the promo window that follows lists
		// a diamond offer.
		Play("key C\nframes 30\ntype promo1\nkey Return\nframes 30\nkey C\nframes 30");
		Assert.Equal("A diamond offer", Window("promo_window").Find("000200003_diamondPromo1/nameLabel").GetComponent<UILabel>().text);
		Play("tap UIManager/Camera/promo_window/000200003_diamondPromo1/buyButton\nframes 30");
		// No purchase was registered with SetPurchase here, so tapping the promo's buy button
		// leaves the diamond balance unchanged.
		Assert.Equal(diamonds, profile.PCurrency);
		Play("tap UIManager/Camera/promo_window/closeButton\nframes 30");
	}

	[Fact]
	public void AnExhibitIsBuiltFromItsMaterialsAndFillsWithCoinsOverTime()
	{
		Coins(100);
		// Ids of the notifications already scheduled are recorded, so the one added while building
		// the exhibit can be found by exclusion at the end.
		List<int> reminders = SA_Singleton<AndroidNotificationManager>.instance.notifications.ConvertAll(n => n.Id);
		Play("tap UIManager/Camera/inventory/collectionsButton\nframes 30");
		Transform card = Window("collections_window").Find("PageGrid/dragPanel/PageGrid/PageTemplate(Clone)/1_ex_workbench");
		Assert.Equal("0", card.Find("rankLabel").GetComponent<UILabel>().text);
		Play("tap UIManager/Camera/collections_window/PageGrid/dragPanel/PageGrid/PageTemplate(Clone)/1_ex_workbench\nframes 30");
		Transform materials = Window("single_exhibit").Find("itemsGrid");
		Assert.Equal("ui_single_exhibit_buildnow", Window("single_exhibit").Find("completeButtonLabel").GetComponent<UILabel>().text);
		// A material is bought only when its buyButton is showing. Either way it must end marked
		// completed, and then the complete button's label changes from buildnow to build.
		foreach (string item in new[] { "shop_lantern", "shop_compass" })
		{
			if (materials.Find(item + "/buyButton").gameObject.activeSelf)
			{
				Play("tap UIManager/Camera/single_exhibit/itemsGrid/" + item + "/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30");
			}
			Assert.True(materials.Find(item + "/completed").gameObject.activeSelf);
		}
		Assert.Equal("ui_single_exhibit_build", Window("single_exhibit").Find("completeButtonLabel").GetComponent<UILabel>().text);
		int compasses = profile.getItem("shop_compass").Quantity;
		Play("tap UIManager/Camera/single_exhibit/completeButton\nframes 30");
		Collection workbench = Collection.GetCollection("ex_workbench");
		Assert.Equal(1, workbench.Level);
		// Building uses up one compass and raises the workbench from level 0 to 1.
		Assert.Equal(compasses - 1, profile.getItem("shop_compass").Quantity);
		Assert.Equal("1", Window("single_exhibit").Find("rankLabel").GetComponent<UILabel>().text);
		Assert.False(Window("inventory").Find("collectionsButton/fullBadge").gameObject.activeSelf);

		// Backdating the last collection by two hours makes the exhibit full within a few frames,
		// which shows the badge on the collections button. Collecting then pays 100 coins and
		// clears the badge.
		workbench.lastCollectionTime = Main.ServerTimestamp.AddHours(-2);
		Play("frames 5");
		Assert.True(Window("inventory").Find("collectionsButton/fullBadge").gameObject.activeSelf);
		ulong coins = profile.NCurrency;
		Play("tap UIManager/Camera/single_exhibit/closeButton\nframes 30\ntap UIManager/Camera/collections_window/PageGrid/dragPanel/PageGrid/PageTemplate(Clone)/1_ex_workbench\nframes 30");
		Play("tap UIManager/Camera/single_exhibit/collectButton\nframes 5");
		Assert.Equal(coins + 100, profile.NCurrency);
		Assert.False(Window("inventory").Find("collectionsButton/fullBadge").gameObject.activeSelf);
		// The granted 100 diamonds pay for the upgrades. Four confirmed upgrades take the level
		// from 1 to 5 with no exception in the output.
		profile.GrantPCurrency(100);
		string upgrade = "tap UIManager/Camera/single_exhibit/completeButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30\n";
		Assert.DoesNotContain("Exception", Play(upgrade + upgrade + upgrade + upgrade));
		Assert.Equal(5, workbench.Level);
		Play("tap UIManager/Camera/single_exhibit/closeButton\nframes 30\ntap UIManager/Camera/collections_window/closeButton\nframes 30");
		Assert.Equal("5", card.Find("rankLabel").GetComponent<UILabel>().text);
		Assert.False(Window("collections_window").gameObject.activeInHierarchy);
		// The new reminder is the one whose id was not in the earlier list. Its Time must fall
		// between 3000 and 3600, and the test then cancels it.
		AndroidNotificationBuilder reminder = SA_Singleton<AndroidNotificationManager>.instance.notifications.Find(n => !reminders.Contains(n.Id));
		Assert.InRange(reminder.Time, 3600 - 600, 3600);
		SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification(reminder.Id, true);
	}
}
