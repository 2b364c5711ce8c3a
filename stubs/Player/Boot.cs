// The host's part of Unity: the objects that the game's boot scene and its UI prefabs would hold.
using System;
using System.Reflection;
using UnityEngine;

public static class Boot
{
	static readonly string[][] windows =
	{
		new[] { "full_screen_darkener", "Gui", "UISprite" },
		new[] { "darkener", "UIDarkener", "UIPanel" },
		new[] { "tooltip", "UICursorTooltip" },
		new[] { "gameplay", "Gui_Gameplay" },
		new[] { "cursor", "Gui_Cursor", "UISprite", "UICursorAnimation" },
		new[] { "dragger", "Gui_Dragger" },
		new[] { "subscene_panel", "Gui_SubScene" },
		new[] { "scene_loader", "Gui_SceneLoading", "UIPanel" },
		new[] { "save_screen", "Gui_SaveScreen", "UIPanel" },
		new[] { "note", "GuiWindow" },
		new[] { "HintOrigin", "Gui" },
		new[] { "InGameConsole", "InGameConsole", "TweenAlpha" },
		new[] { "inventory", "Gui_InventoryBar" },
		new[] { "help_box", "Gui_HelpBox" },
		new[] { "dialogue_box", "Gui_DialogueBox" },
		new[] { "speech", "Gui_SpeechSystem" },
		new[] { "rhog_bar", "Gui_RHogBar" },
		new[] { "hob_tally", "Gui_HOBTallyScreen" },
		new[] { "hob_ranked_complete", "Gui_HOBRankedCompleteWindow" },
		new[] { "hob_unranked_complete", "Gui_HOBUnrankedCompleteWindow" },
		new[] { "hob_ranked_confirm", "Gui_HobRankedConfirmationWindow" },
		new[] { "hob_unranked_confirm", "Gui_HobUnrankedConfirmationWindow" },
		new[] { "map", "Gui_MapScreen" },
		new[] { "collections_window", "Gui_Collections" },
		new[] { "single_exhibit", "Gui_CollectionShop" },
		new[] { "exit_memory_window", "Gui_ExitMemoryWindow" },
		new[] { "shop", "Gui_ShopWindow" },
		new[] { "hintshop", "Gui_ShopWindow" },
		new[] { "hobshop", "Gui_ShopWindow" },
		new[] { "energy_menu", "Gui_ShopWindow" },
		new[] { "storage", "Gui_StorageWindow" },
		new[] { "currency_store_window", "Gui_CurrencyStoreWindow" },
		new[] { "confirm_purchase", "Gui_ConfirmPurchaseWindow", "UIPanel" },
		new[] { "material_info", "Gui_ConfirmPurchaseWindow", "UIPanel" },
		new[] { "promo_window", "Gui_PromoWindow" },
		new[] { "currency_bar", "Gui_CurrencyBar" },
		new[] { "ep_confirm", "Gui_EpisodeConfirmationWindow" },
		new[] { "episode_rewards", "Gui_EpisodeRewardsWindow" },
		new[] { "gifting_window", "Gui_GiftingWindow" },
		new[] { "inbox", "Gui_InboxWindow" },
		new[] { "quest_complete_window", "Gui_QuestCompleteWindow" },
		new[] { "quest_info", "Gui_QuestInfoWindow" },
		new[] { "quest_icons", "Gui_QuestIconBar" },
		new[] { "end_of_episodes", "Gui_EndOfEpisodes" },
		new[] { "facebook_blocker", "Gui_ActivityBlocker" },
		new[] { "purchase_loader", "Gui_ActivityBlocker" },
		new[] { "confirm_profile", "Gui_ConfirmProfileWindow" },
		new[] { "facebook_upsell", "Gui_UpsellFacebook" },
		new[] { "ios_rate", "Gui_IosRate" },
	};

	static GameObject atlas;
	static GameObject font;

	public static void Start()
	{
		int gui = LayerMask.NameToLayer("GUI");
		atlas = Make("Atlas", null, "UIAtlas");
		font = Make("Font", null, "UIFont");
		Puzzles.Prefabs();

		// In Unity, persistentDataPath and internetReachability are read-only. Here the host sets
		// them: the path from GAME_DATA_PATH, and reachability when GAME_ONLINE is 1.
		Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Application.persistentDataPath;
		if (Environment.GetEnvironmentVariable("GAME_ONLINE") == "1")
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		Friends.Read();
		GameObject gameManager = Make("Game Manager", null, "Main", "CameraGestures");
		Set(gameManager.GetComponent("Main"), "appID", Environment.GetEnvironmentVariable("GAME_APP_ID") ?? "mobile");
		GameObject gameCamera = Make("Camera", gameManager.transform, "Camera", "UICamera");
		gameCamera.tag = "MainCamera";
		Lens(gameCamera.camera, 0f, ~(1 << gui));
		gameCamera.camera.orthographicSize = Screen.height / 2f;
		gameCamera.camera.nearClipPlane = -5000f;
		gameCamera.camera.farClipPlane = 5000f;
		Make("MainScene", gameManager.transform, "UIPanel").transform.localPosition = new Vector3(-640f, 400f, 0f);

		GameObject uiManager = Make("UIManager", null, "UIRoot", "GUIController");
		GameObject uiCamera = Make("Camera", uiManager.transform, "Camera", "UICamera", "UIPanel");
		Lens(uiCamera.camera, 1f, 1 << gui);
		foreach (string[] window in windows)
		{
			if (Host.FindType(window[1]) != null)
			{
				GameObject go = Make(window[0], uiCamera.transform, window[1]);
				for (int i = 2; i < window.Length; i++)
				{
					go.AddComponent(window[i]);
				}
				Set(go.GetComponent(window[1]), "id", window[0]);
				Fill(go, 2);
			}
		}
		Transform console = uiCamera.transform.Find("InGameConsole");
		Set(console.GetComponent("InGameConsole"), "tween", console.GetComponent<TweenAlpha>());
		console.GetComponent<TweenAlpha>().eventReceiver = console.gameObject;
		UIInput entry = console.Find("EntryLabel").gameObject.AddComponent<UIInput>();
		entry.eventReceiver = console.gameObject;
		entry.functionName = "ParseCommand";
		Transform subscenePanel = uiCamera.transform.Find("subscene_panel");
		subscenePanel.Find("topLeft").localPosition = new Vector3(-400f, 250f, 0f);
		subscenePanel.Find("bottomRight").localPosition = new Vector3(400f, -250f, 0f);
		Component frame = Make("frame", subscenePanel, "UISprite", "UIFrame").GetComponent("UIFrame");
		Set(frame, "sourceCamera", uiCamera.camera);
		Set(frame, "TopLeft", subscenePanel.Find("topLeft"));
		Set(frame, "BottomRight", subscenePanel.Find("bottomRight"));
		Set(frame, "Padding", new Vector4(10f, 10f, 10f, 10f));
		UIButtonMessage close = subscenePanel.Find("closeButton").gameObject.AddComponent<UIButtonMessage>();
		close.target = subscenePanel.gameObject;
		close.functionName = "close_onMouseClick";
		GameObject locked = Make("locked_button", uiCamera.transform.Find("gameplay"), "UIButton", "BoxCollider", "Gui_VariableLock", "UIAutoHideByVariable");
		locked.transform.localPosition = new Vector3(560f, 340f, 0f);
		UILabel lockedLabel = Make("Label", locked.transform, "UILabel").GetComponent<UILabel>();
		lockedLabel.text = "Open";
		Set(locked.GetComponent("Gui_VariableLock"), "label", lockedLabel);
		Set(locked.GetComponent("Gui_VariableLock"), "lockedVar", "unlocked");
		Set(locked.GetComponent("Gui_VariableLock"), "LockedText", "Locked");
		Set(locked.GetComponent("UIAutoHideByVariable"), "lockedVar", "unlocked");
		Set(locked.GetComponent("UIAutoHideByVariable"), "ObjectsToHide", new[] { Make("badge", locked.transform, "UISprite") });
		locked.GetComponent<BoxCollider>().size = new Vector3(120f, 40f, 1f);
		UIButtonTooltip lockedTip = locked.AddComponent<UIButtonTooltip>();
		lockedTip.TooltipText = "Opens the study";
		lockedTip.LockedTooltipText = "Locked until the study is found";
		Transform iosRate = uiCamera.transform.Find("ios_rate");
		Set(iosRate.GetComponent("Gui_IosRate"), "rateURL", "store/rate_the_manor");
		Button(Make("rateButton", iosRate), iosRate, "rate_onMouseClick");
		Button(Make("laterButton", iosRate), iosRate, "later_onMouseClick");
		Transform map = uiCamera.transform.Find("map");
		foreach (string place in new[] { "hub", "garden" })
		{
			Button(Make(place, map.Find("locations")), map, "location_onMouseClick");
		}
		Button(Make("closeButton", map), map, "close_onMouseClick");
		Transform inventory = uiCamera.transform.Find("inventory");
		Button(inventory.Find("mapButton").gameObject, inventory, "map_onMouseClick");
		Button(inventory.Find("episodehintButton").gameObject, inventory, "episodehintbutton_onMouseClick");
		GameObject pendulum = Make("pendulum", inventory, "BoxCollider");
		pendulum.transform.localPosition = new Vector3(-580f, -340f, 0f);
		pendulum.GetComponent<BoxCollider>().size = new Vector3(64f, 64f, 1f);
		inventory.Find("pendulumGraphic").parent = pendulum.transform;
		Button(pendulum, inventory, "pendulum_onMousePress").trigger = UIButtonMessage.Trigger.OnPress;
		Button(pendulum, inventory, "pendulum_onMouseRelease").trigger = UIButtonMessage.Trigger.OnRelease;
		Transform bar = Make("bar", inventory.Find("MainBar")).transform;
		bar.localPosition = new Vector3(0f, -340f, 0f);
		inventory.Find("inventoryBar").parent = bar;
		bar.Find("inventoryBar").gameObject.AddComponent("ResizeClippingWindow");
		inventory.Find("friendBar").parent = Make("friends", inventory.Find("MainBar")).transform;
		UICheckbox toggle = inventory.GetComponent<Gui_InventoryBar>().ToggleButton;
		toggle.eventReceiver = inventory.gameObject;
		toggle.functionName = "ToggleMainBar";
		Transform templates = Make("templates", inventory).transform;
		templates.gameObject.SetActive(false);
		foreach (string[] template in new[] { new[] { "itemTemplate", "Gui_InventoryBarItemTemplate" }, new[] { "blueprintTemplate", "Gui_InventoryBarBlueprintTemplate" } })
		{
			GameObject go = inventory.Find(template[0]).gameObject;
			go.transform.parent = templates;
			Parts(go, go.AddComponent(template[1]), "itemImage", "blueprintImage", "quantityLabel", "hintButton", "mainButton");
		}
		GameObject itemButton = templates.Find("itemTemplate/mainButton").gameObject;
		itemButton.AddComponent<BoxCollider>().size = new Vector3(64f, 64f, 1f);
		Button(itemButton, itemButton.transform.parent, "Highlight");
		UIForwardEvents press = itemButton.AddComponent<UIForwardEvents>();
		press.target = itemButton.transform.parent.gameObject;
		press.onPress = true;
		Transform blueprint = templates.Find("blueprintTemplate");
		Button(blueprint.Find("mainButton").gameObject, blueprint, "Highlight");
		Button(blueprint.Find("hintButton").gameObject, blueprint, "button_onClick");
		blueprint.Find("mainButton").gameObject.AddComponent<BoxCollider>().size = new Vector3(64f, 64f, 1f);
		blueprint.Find("hintButton").gameObject.AddComponent<BoxCollider>().size = new Vector3(32f, 32f, 1f);
		blueprint.Find("hintButton").localPosition = new Vector3(0f, 50f, 0f);
		UICamera.genericEventHandler = Make("GenericEventHandler", uiManager.transform);
		Transform speech = uiCamera.transform.Find("speech");
		UnityEngine.Object.DestroyImmediate(speech.Find("currentLabel").gameObject);
		Set(speech.GetComponent("Gui_SpeechSystem"), "currentLabel", null);
		Dialogue(uiCamera.transform.Find("dialogue_box"), speech, "continuePressed");
		Transform helpBox = uiCamera.transform.Find("help_box");
		Dialogue(helpBox.Find("DialogueBox"), helpBox, "Close");
		Transform rankedConfirm = uiCamera.transform.Find("hob_ranked_confirm");
		Button(Make("playButton", rankedConfirm), rankedConfirm, "PlayWithCoinsClicked");
		Transform unrankedConfirm = uiCamera.transform.Find("hob_unranked_confirm");
		Button(Make("playButton", unrankedConfirm), unrankedConfirm, "PlayClicked");
		foreach (string table in new[] { "hob_ranked_confirm/epicTable", "hob_ranked_confirm/rareTable", "hob_ranked_confirm/commonTable", "hob_ranked_confirm/starRankTable", "hob_ranked_complete/starRankTable" })
		{
			uiCamera.transform.Find(table).gameObject.AddComponent("UI_CenterChildren");
		}
		Make("Filler Sprite", uiCamera.transform.Find("hob_ranked_confirm/inProgressStar"), "UISprite");
		Make("Filler Sprite", uiCamera.transform.Find("hob_ranked_complete/inProgressStar"), "UISprite");
		Transform rhogBar = uiCamera.transform.Find("rhog_bar");
		rhogBar.Find("BoostBarEffect").gameObject.AddComponent<ParticleSystem>();
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Make("item" + i, rhogBar, "UIRHogLabel");
			Set(slot.GetComponent("UIRHogLabel"), "Label", Make("Label", slot.transform, "UILabel").GetComponent<UILabel>());
			rhogBar.GetComponent<Gui_RHogBar>().registeredLabels.Add(slot.GetComponent<UIRHogLabel>());
		}
		GameObject currencyBar = uiCamera.transform.Find("currency_bar").gameObject;
		TweenAlpha currencyFade = currencyBar.AddComponent<TweenAlpha>();
		currencyFade.enabled = false;
		currencyFade.to = 0f;
		currencyBar.AddComponent("UI_HideInHOB");
		// Unity's Resources loads assets from the build's Resources folders and has no table to
		// write to; here the made object is stored under that path instead.
		Resources.assets["data/PreFabs/HintTrail"] = Make("HintTrail", null, "HideHintParticle");
		Button(rhogBar.Find("ComboHintButton").gameObject, rhogBar, "comboButton_onMouseClick");
		Button(rhogBar.Find("RadarHintButton").gameObject, rhogBar, "radarButton_onMouseClick");
		Button(rhogBar.Find("GlassHintButton").gameObject, rhogBar, "hintButton_onMouseClick");
		Button(rhogBar.Find("BombHintButton").gameObject, rhogBar, "bombButton_onMouseClick");
		Transform tally = uiCamera.transform.Find("hob_tally");
		Gui_HOBTallyScreen tallyScreen = tally.GetComponent<Gui_HOBTallyScreen>();
		tallyScreen.containerTween = Tween(Make("container", tally), 0, null, null);
		Tween(tally.Find("darkenerObject").gameObject, 0, null, null);
		Tween(tally.Find("sceneCompleteObject").gameObject, 0, tally, "dismissSceneComplete");
		Tween(tally.Find("sceneCompleteObject").gameObject, 1, tally, "bringInScore");
		Tween(tally.Find("scoreObject").gameObject, 0, tally, "bringInTimeBonus");
		Tween(tally.Find("timeObject").gameObject, 0, tally, "countTimeBonus");
		Tween(tally.Find("skillObject").gameObject, 0, tally, "countSkillBonus");
		Tween(tally.Find("starsObject").gameObject, 0, tally, "fillRankStars");
		tallyScreen.RankStars = new HOBRankStar[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject star = i == 0 ? tally.Find("RankStars").gameObject : Make("RankStars" + i, tally, "HOBRankStar");
			Fill(star, 1);
			HOBRankStar rankStar = star.GetComponent<HOBRankStar>();
			Tween(rankStar.fullStar, 0, star.transform, "flourishComplete");
			UnityEngine.Object.DestroyImmediate(rankStar.tallyScreen.gameObject);
			rankStar.tallyScreen = tallyScreen;
			tallyScreen.RankStars[i] = rankStar;
		}
		tallyScreen.rankUpFlourishParticle.AddComponent<Animation>();
		tallyScreen.rankUpFlourishParticle.AddComponent("RankStarFlourishParticle");
		Transform rankedComplete = uiCamera.transform.Find("hob_ranked_complete");
		Button(Make("closeButton", rankedComplete), rankedComplete, "closeClicked");
		Gui_HOBRankedCompleteWindow rankedWindow = rankedComplete.GetComponent<Gui_HOBRankedCompleteWindow>();
		Button(rankedWindow.replayButton.gameObject, rankedComplete, "ReplayClicked");
		HighScoreSlot scoreSlot = rankedWindow.scoreSlots[0];
		UnityEngine.Object.DestroyImmediate(scoreSlot.parentWindow.gameObject);
		scoreSlot.parentWindow = rankedWindow;
		Button(scoreSlot.shareButton.gameObject, scoreSlot.transform, "shareClicked");
		Button(scoreSlot.addButton.gameObject, scoreSlot.transform, "addFriendClicked");
		Array.Resize(ref rankedWindow.scoreSlots, 5);
		for (int i = 1; i < 5; i++)
		{
			rankedWindow.scoreSlots[i] = UnityEngine.Object.Instantiate(scoreSlot);
			rankedWindow.scoreSlots[i].transform.parent = scoreSlot.transform.parent;
			rankedWindow.scoreSlots[i].name = "scoreSlots" + i;
		}
		Transform unrankedComplete = uiCamera.transform.Find("hob_unranked_complete");
		Button(Make("closeButton", unrankedComplete), unrankedComplete, "closeClicked");
		Button(unrankedComplete.GetComponent<Gui_HOBUnrankedCompleteWindow>().shareButton.gameObject, unrankedComplete, "shareClicked");
		Shop(uiCamera.transform.Find("shop"), "tools", "closeMenu", new[] { "shop_item_template", "Gui_ItemTemplate" }, new[] { "shop_bundle_template", "Gui_BundleItemTemplate" });
		Shop(uiCamera.transform.Find("storage"), "tools", "closeMenu", new[] { "shop_item_template", "Gui_StorageItemTemplate" });
		Shop(uiCamera.transform.Find("currency_store_window"), "coins,diamonds", "close_clicked", new[] { "shop_item_template", "Gui_PremiumItemTemplate" });
		Shop(uiCamera.transform.Find("energy_menu"), "energy", "closeMenu", new[] { "shop_item_template", "Gui_ItemTemplate" });
		foreach (string hintShop in new[] { "hintshop", "hobshop" })
		{
			Shop(uiCamera.transform.Find(hintShop), "hints", "closeMenu", new[] { "shop_item_template", "Gui_ItemTemplate" });
		}
		Transform promo = uiCamera.transform.Find("promo_window");
		Button(promo.Find("premiumCard/buyButton").gameObject, promo.Find("premiumCard"), "Purchase");
		Button(Make("closeButton", promo), promo, "CancelClicked");
		Fill(promo.Find("premiumCard/costLabel").gameObject, 1);
		Fill(promo.Find("premiumCard/saleCostLabel").gameObject, 1);
		Transform collections = uiCamera.transform.Find("collections_window");
		Gui_Collections collectionsWindow = collections.GetComponent<Gui_Collections>();
		Transform collectionsHolder = Make("templates", collections).transform;
		collectionsHolder.gameObject.SetActive(false);
		collectionsWindow.PageGrid.PageTemplate.AddComponent<UIGrid>();
		collectionsWindow.PageGrid.PageTemplate.transform.parent = collectionsHolder;
		collectionsWindow.PageGrid.PageGrid.transform.parent = collectionsWindow.PageGrid.dragPanel.transform;
		collectionsWindow.CollectionItemTemplate.transform.parent = collectionsHolder;
		Parts(collectionsWindow.CollectionItemTemplate, collectionsWindow.CollectionItemTemplate.AddComponent<UICollectionItemTemplate>(), "nameLabel", "exhibitImage", "rankLabel");
		Button(Make("closeButton", collections), collections, "close_clicked");
		Transform exhibit = uiCamera.transform.Find("single_exhibit");
		Gui_CollectionShop exhibitShop = exhibit.GetComponent<Gui_CollectionShop>();
		exhibitShop.unlockImage.transform.parent = Make("unlockPanel", exhibit).transform;
		Transform exhibitHolder = Make("templates", exhibit).transform;
		exhibitHolder.gameObject.SetActive(false);
		exhibitShop.itemTemplate.transform.parent = exhibitHolder;
		Gui_CollectionsTemplate material = exhibitShop.itemTemplate.AddComponent<Gui_CollectionsTemplate>();
		Parts(exhibitShop.itemTemplate, material, "nameLabel", "quantityLabel", "itemImage", "buyButton", "giftButton", "CompletedLabel");
		Parts(Make("completed", exhibitShop.itemTemplate.transform), material, "checkMark");
		Button(material.buyButton.gameObject, exhibitShop.itemTemplate.transform, "Purchase");
		Make("Label", material.buyButton.transform, "UILabel");
		Button(material.giftButton.gameObject, exhibitShop.itemTemplate.transform, "Publish");
		Button(exhibitShop.completeButton.gameObject, exhibit, "completeClicked");
		Button(exhibitShop.closeButton.gameObject, exhibit, "closeMenu");
		Button(exhibitShop.lockedCloseButton.gameObject, exhibit, "closeMenu");
		Button(exhibitShop.collectButton.gameObject, exhibit, "CollectClicked");
		Transform confirmPurchase = uiCamera.transform.Find("confirm_purchase");
		TweenAlpha confirmFade = confirmPurchase.gameObject.AddComponent<TweenAlpha>();
		confirmFade.enabled = false;
		confirmFade.duration = 0.25f;
		Button(Make("purchaseButton", confirmPurchase), confirmPurchase, "PurchaseClicked");
		Button(Make("cancelButton", confirmPurchase), confirmPurchase, "CancelClicked");
		Transform inventoryButtons = uiCamera.transform.Find("inventory");
		Button(Make("shopButton", inventoryButtons), inventoryButtons, "store_onMouseClick");
		Button(Make("storageButton", inventoryButtons), inventoryButtons, "storage_onMouseClick");
		Button(Make("collectionsButton", inventoryButtons), inventoryButtons, "collections_onMouseClick");
		UICheckCollectionFullStatus fullStatus = inventoryButtons.Find("collectionsButton").gameObject.AddComponent<UICheckCollectionFullStatus>();
		fullStatus.objectToSetActive = Make("fullBadge", inventoryButtons.Find("collectionsButton"), "UISprite");
		Transform exitMemory = uiCamera.transform.Find("exit_memory_window");
		Button(Make("exitButton", exitMemory), exitMemory, "exitPressed");
		Button(Make("cancelButton", exitMemory), exitMemory, "Close");
		Button(inventoryButtons.Find("exitMemoryButton").gameObject, inventoryButtons, "exitMemory_onMouseClick");
		Transform questInfo = uiCamera.transform.Find("quest_info");
		Button(Make("closeButton", questInfo), questInfo, "close_onMouseClick");
		GameObject task = questInfo.GetComponent<Gui_QuestInfoWindow>().taskTemplate;
		task.transform.parent = Make("templates", questInfo).transform;
		task.transform.parent.gameObject.SetActive(false);
		Parts(task, task.AddComponent<Gui_QuestTaskItemTemplate>(), "descLabel", "hintLabel", "itemImage", "priceLabel", "quantityLabel", "goNowButton", "skipButton", "checkImage");
		Button(task.transform.Find("goNowButton").gameObject, task.transform, "gonow_onMouseClick");
		Button(task.transform.Find("skipButton").gameObject, task.transform, "skip_onMouseClick");
		Transform questComplete = uiCamera.transform.Find("quest_complete_window");
		Button(Make("collectButton", questComplete), questComplete, "collect_onMouseClick");
		GameObject reward = questComplete.GetComponent<Gui_QuestCompleteWindow>().rewardsPanel.itemTemplate;
		reward.transform.parent = Make("templates", questComplete).transform;
		reward.transform.parent.gameObject.SetActive(false);
		Parts(reward, reward.AddComponent<Gui_RewardTemplate>(), "nameLabel", "quantityLabel", "itemImage");
		uiCamera.transform.Find("quest_icons").GetComponent<Gui_QuestIconBar>().iconTemplate.AddComponent<UISprite>();
		Transform episodeConfirm = uiCamera.transform.Find("ep_confirm");
		Button(episodeConfirm.Find("playButton").gameObject, episodeConfirm, "PlayClicked");
		Button(episodeConfirm.Find("playCurrencyButton").gameObject, episodeConfirm, "PlayDiamondsClicked");
		Button(episodeConfirm.Find("resumeButton").gameObject, episodeConfirm, "Resume");
		Button(episodeConfirm.Find("closeButton").gameObject, episodeConfirm, "Close");
		Transform episodeRewards = uiCamera.transform.Find("episode_rewards");
		Button(Make("closeButton", episodeRewards), episodeRewards, "CloseClicked");
		Transform endOfEpisodes = uiCamera.transform.Find("end_of_episodes");
		Button(Make("closeButton", endOfEpisodes), endOfEpisodes, "CloseClicked");
		Transform upsell = uiCamera.transform.Find("facebook_upsell");
		Button(Make("connectButton", upsell), upsell, "connect_onMouseClick");
		Button(Make("closeButton", upsell), upsell, "close_onMouseClick");
		Transform gifting = uiCamera.transform.Find("gifting_window");
		GameObject gift = gifting.GetComponent<Gui_GiftingWindow>().giftTemplate;
		gift.transform.parent = Make("templates", gifting).transform;
		gift.transform.parent.gameObject.SetActive(false);
		Parts(gift, gift.AddComponent<Gui_GiftingTemplate>(), "giftLabel", "giftImage");
		Button(Make("sendButton", gift.transform), gift.transform, "sendButton_onMouseClick");
		Button(gifting.Find("closeButton").gameObject, gifting, "close_onMouseClick");
		Tween(gifting.gameObject, 0, null, "");
		Transform inbox = uiCamera.transform.Find("inbox");
		GameObject message = inbox.GetComponent<Gui_InboxWindow>().messageTemplate;
		message.transform.parent = Make("templates", inbox).transform;
		message.transform.parent.gameObject.SetActive(false);
		Parts(message, message.AddComponent<Gui_InboxItemTemplate>(), "description", "buttonLabel", "portraitImage", "iconImage");
		Button(Make("acceptButton", message.transform), message.transform, "acceptPressed");
		Button(Make("cancelButton", message.transform), message.transform, "cancelPressed");
		Button(Make("closeButton", inbox), inbox, "close_onMouseClick");
		GameObject friend = uiCamera.transform.Find("inventory").GetComponent<Gui_InventoryBar>().friendTemplate;
		friend.transform.parent = uiCamera.transform.Find("inventory/templates");
		Parts(friend, friend.AddComponent<Gui_FriendBarItemTemplate>(), "friendPortrait", "friendName", "levelLabel", "failLabel");
		Button(friend, friend.transform, "button_onClick");
		Transform confirmProfile = uiCamera.transform.Find("confirm_profile");
		Button(Make("localButton", confirmProfile), confirmProfile, "local_onMouseClick");
		Button(Make("serverButton", confirmProfile), confirmProfile, "server_onMouseClick");
		Fill(Make("error_screen", uiCamera.transform, "ErrorScreen"), 1);
		foreach (Transform t in uiManager.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = gui;
		}

		Host.LevelLoader = level =>
		{
			Component bootLoader = new GameObject("Boot").AddComponent("myBootLoader");
			Set(bootLoader, "guiManagerPrefab", gameManager);
			Set(bootLoader, "GUIManager", uiManager);
		};
		Host.LevelLoader("boot");
		GameObject parse = new GameObject("Parse");
		parse.SetActive(false);
		Component parseInit = parse.AddComponent("Parse.ParseInitializeBehaviour");
		Component levelManager = new GameObject("LevelManager").AddComponent("myLevelManager");
		Set(levelManager, "parseInitScript", parseInit);
	}

	static UIButtonMessage Button(GameObject button, Transform target, string functionName)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target.gameObject;
		message.functionName = functionName;
		return message;
	}

	static void Shop(Transform window, string tabs, string closeFunction, params string[][] templates)
	{
		Gui_ShopWindow shop = window.GetComponent<Gui_ShopWindow>();
		Transform holder = Make("templates", window).transform;
		holder.gameObject.SetActive(false);
		string[] names = tabs.Split(',');
		Array.Resize(ref shop.Tabs, names.Length);
		for (int i = 0; i < names.Length; i++)
		{
			if (shop.Tabs[i] == null)
			{
				shop.Tabs[i] = Make(names[i], window, "UIPageGrid").GetComponent<UIPageGrid>();
				Fill(shop.Tabs[i].gameObject, 1);
			}
			shop.Tabs[i].name = names[i];
			shop.Tabs[i].PageTemplate.AddComponent<UIGrid>();
			shop.Tabs[i].PageTemplate.transform.parent = holder;
			shop.Tabs[i].PageGrid.transform.parent = shop.Tabs[i].dragPanel.transform;
			Set(Make(names[i] + "Tab", window, "Gui_OpenTab").GetComponent<Gui_OpenTab>(), "target", shop);
			window.Find(names[i] + "Tab").GetComponent<Gui_OpenTab>().tabName = names[i];
			Button(shop.Tabs[i].RightButton.gameObject, shop.Tabs[i].transform, "nextPage");
			Button(shop.Tabs[i].LeftButton.gameObject, shop.Tabs[i].transform, "prevPage");
		}
		shop.templates = new Gui_ShopWindow.ItemTemplate[templates.Length];
		for (int i = 0; i < templates.Length; i++)
		{
			GameObject prefab = Make(templates[i][0], holder);
			Component template = prefab.AddComponent(templates[i][1]);
			Parts(prefab, template, "nameLabel", "quantityLabel", "itemImage", "buyButton", "giftButton", "useButton", "costLabel", "saleCostLabel", "saleCostObject", "saleBadgeObject", "saleBadgeLabel", "promoTimer", "promoBadge", "promoLabel");
			foreach (CurrencyLabel price in prefab.GetComponentsInChildren<CurrencyLabel>(true))
			{
				Fill(price.gameObject, 1);
			}
			foreach (string button in new[] { "buyButton", "giftButton", "useButton" })
			{
				Transform part = prefab.transform.Find(button);
				if (part != null)
				{
					Button(part.gameObject, prefab.transform, "Purchase");
					Make("Label", part, "UILabel");
					part.gameObject.AddComponent<BoxCollider>().size = new Vector3(120f, 40f, 1f);
				}
			}
			shop.templates[i] = new Gui_ShopWindow.ItemTemplate { id = templates[i][0], prefab = prefab };
		}
		Button(Make("closeButton", window), window, closeFunction);
	}

	static void Dialogue(Transform box, Transform target, string functionName)
	{
		box.Find("textLabel").GetComponent<UILabel>().font = font.GetComponent<UIFont>();
		UISprite fill = box.Find("backgroundFill").GetComponent<UISprite>();
		fill.atlas = atlas.GetComponent<UIAtlas>();
		fill.spriteName = "dialogue_fill";
		box.Find("portraitSprite").parent = Make("portraitFrame", box).transform;
		Button(box.Find("ContinueButton").gameObject, target, functionName);
	}

	static void Parts(GameObject go, Component template, params string[] fields)
	{
		foreach (string field in fields)
		{
			FieldInfo f = template.GetType().GetField(field);
			if (f != null)
			{
				GameObject part = Make(field, go.transform, f.FieldType == typeof(GameObject) ? new string[0] : new[] { f.FieldType.Name });
				f.SetValue(template, f.FieldType == typeof(GameObject) ? (object)part : part.GetComponent(f.FieldType));
			}
		}
	}

	static UITweener Tween(GameObject target, int group, Transform receiver, string callWhenFinished)
	{
		TweenScale tween = target.AddComponent<TweenScale>();
		tween.enabled = false;
		tween.duration = 0.25f;
		tween.tweenGroup = group;
		tween.eventReceiver = receiver == null ? null : receiver.gameObject;
		tween.callWhenFinished = callWhenFinished;
		return tween;
	}

	static void Lens(Camera camera, float depth, int mask)
	{
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		camera.nearClipPlane = -10f;
		camera.farClipPlane = 10f;
		camera.depth = depth;
		camera.cullingMask = mask;
		camera.GetComponent<UICamera>().eventReceiverMask = mask;
	}

	static GameObject Make(string name, Transform parent, params string[] components)
	{
		GameObject go = new GameObject(name, true);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		foreach (string component in components)
		{
			go.AddComponent(component);
		}
		return go;
	}

	static void Set(object target, string field, object value)
	{
		FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (info != null)
		{
			info.SetValue(target, value);
		}
	}

	static void Fill(GameObject window, int depth)
	{
		foreach (Component c in window.GetComponents(typeof(MonoBehaviour)))
		{
			for (Type t = c.GetType(); t != null && t.Assembly.GetName().Name == "Assembly-CSharp"; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || f.FieldType == typeof(UICamera) || f.FieldType == typeof(Camera) || typeof(Widget).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (f.FieldType.IsArray)
					{
						Type element = f.FieldType.GetElementType();
						bool one = depth > 0 && typeof(Component).IsAssignableFrom(element);
						Array array = Array.CreateInstance(element, one ? 1 : 0);
						if (one)
						{
							GameObject child = Make(f.Name, window.transform, element.Name);
							array.SetValue(child.GetComponent(element), 0);
							Fill(child, depth - 1);
						}
						f.SetValue(c, array);
					}
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					{
						f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
					}
					else if (f.FieldType == typeof(UIAtlas))
					{
						f.SetValue(c, atlas.GetComponent<UIAtlas>());
					}
					else if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform))
					{
						GameObject made = Make(f.Name, window.transform);
						f.SetValue(c, f.FieldType == typeof(Transform) ? (object)made.transform : made);
					}
					else if (depth > 0 && typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					{
						GameObject child = Make(f.Name, window.transform, f.FieldType.Name);
						f.SetValue(c, child.GetComponent(f.FieldType));
						Fill(child, depth - 1);
					}
				}
			}
		}
	}
}
