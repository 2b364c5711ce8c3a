/*
 * Walks quests, objectives, episodes and their reward screens through scene clicks, console
 * commands typed after key C, and taps on UIManager/Camera widgets. Each test reads the outcome
 * from the profile, the managers and the labels shown. Optional pop-ups such as ios_rate or
 * promo_window are tapped away only when active. Tests that change shared profile state set it
 * back before ending.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
	static Transform Window(string id)
	{
		return GuiManager.current.getGui(id).transform;
	}

	static string Text(string path)
	{
		return GameObject.Find("UIManager/Camera/" + path).GetComponent<UILabel>().text;
	}

	static Objective.ObjectiveState State(string id)
	{
		return myProfileManager.currentProfile.objectives.objs.Find(o => o.getId() == id).state;
	}

	[Fact]
	public void AQuestShowsItsTasksTheFeatherFetchedLastFinishesItASkipCostsDiamondsAndTheNextQuestsFinishWhenTheirItemRoundFindsRankEpisodeAndExhibitArePlayed()
	{
		// Taps collect on the quest complete window, then waits 60 frames for the next quest to be
		// shown.
		string collect = "tap UIManager/Camera/quest_complete_window/collectButton\nframes 60\n";
		Visit("episode_0/quest_lanterns");
		// Opens the console and gives 10 diamonds so the later skip can be paid, then records both
		// currencies so rewards can be measured against them.
		Play("key C\nframes 30\ntype givediamonds 10\nkey Return\nframes 90");
		ulong diamonds = myProfileManager.currentProfile.PCurrency;
		ulong coins = myProfileManager.currentProfile.NCurrency;
		Play("click 200 600\nframes 30");
		Assert.Equal("q_lanterns_name", Text("quest_info/titleLabel"));
		// Tasks are listed in order, feather first, each as its own template clone.
		Assert.Equal(new[] { "q_task_feather", "q_task_lanterns" }, Window("quest_info").GetComponentsInChildren<Gui_QuestTaskItemTemplate>().Select(t => t.descLabel.text));
		Assert.Equal("0/1", Text("quest_info/taskGrid/taskTemplate(Clone)/quantityLabel"));
		Assert.NotNull(GameObject.Find("UIManager/Camera/quest_icons/iconGrid/q_lanterns"));

		Play("tap UIManager/Camera/quest_info/closeButton\nframes 30\nclick 500 600\nclick 800 600\nframes 60");
		// The two clicks here do not finish q_lanterns; the further click at 200 300 brings up its
		// complete window.
		Assert.False(QuestManager.CanComplete("q_lanterns"));
		Play("click 200 300\nframes 60");
		Assert.Equal("q_lanterns_name", Text("quest_complete_window/questLabel"));
		Assert.Equal("+120", Text("quest_complete_window/rewardsPanel/grid/credits/quantityLabel"));
		Assert.Equal("+1", Text("quest_complete_window/rewardsPanel/grid/q_medal/quantityLabel"));

		Play(collect);
		Assert.True(QuestManager.IsComplete("q_lanterns"));
		Assert.Equal(coins + 120, myProfileManager.currentProfile.NCurrency);
		// Coins are shown with thousands separators; for example, 1120 appears as 1,120.
		Assert.Equal((coins + 120).ToString("#,##0"), Text("currency_bar/coinsLabel"));
		Assert.Equal(ItemStatus.IN_HAND, myProfileManager.currentProfile.getItem("q_medal").Status);
		// Collecting opens the next quest, q_bells, and swaps the quest icons.
		Assert.Equal("q_bells_name", Text("quest_info/titleLabel"));
		Assert.Null(GameObject.Find("UIManager/Camera/quest_icons/iconGrid/q_lanterns"));
		Assert.NotNull(GameObject.Find("UIManager/Camera/quest_icons/iconGrid/q_bells"));

		// Skipping the bells task through the purchase confirmation costs 5 diamonds and completes
		// the quest at once.
		Play("tap UIManager/Camera/quest_info/taskGrid/taskTemplate(Clone)/skipButton\nframes 10\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 60");
		Assert.Equal(diamonds - 5, myProfileManager.currentProfile.PCurrency);
		Assert.Equal("q_bells_name", Text("quest_complete_window/questLabel"));
		Play(collect + "tap UIManager/Camera/quest_info/closeButton\nframes 30");
		Assert.True(QuestManager.IsComplete("q_bells"));

		// Buying the compass with 25 given coins completes q_compass. Completing the exhibit from
		// collections then completes q_upgrade.
		Play("key C\nframes 30\ntype givecoins 25\nkey Return\nframes 60\ntap UIManager/Camera/inventory/shopButton\nframes 30\ntap UIManager/Camera/shop/tools/dragPanel/PageGrid/PageTemplate(Clone)/1_shop_compass/buyButton\nframes 30\ntap UIManager/Camera/confirm_purchase/purchaseButton\nframes 30\ntap UIManager/Camera/shop/closeButton\nframes 60");
		Assert.Equal("q_compass_name", Text("quest_complete_window/questLabel"));
		Play(collect + "tap UIManager/Camera/inventory/collectionsButton\nframes 30\ntap UIManager/Camera/collections_window/PageGrid/dragPanel/PageGrid/PageTemplate(Clone)/0_q_exhibit\nframes 30\ntap UIManager/Camera/single_exhibit/completeButton\nframes 60");
		Assert.Equal("q_upgrade_name", Text("quest_complete_window/questLabel"));
		Play(collect + "tap UIManager/Camera/single_exhibit/closeButton\nframes 30\ntap UIManager/Camera/collections_window/closeButton\nframes 30");

		// Playing the memory scene of episode_1 and closing its rewards completes q_memory.
		Visit("episode_1/quest_memory");
		Play("click 200 600\nframes 30");
		Assert.Equal("episode_1", Text("end_of_episodes/memoryName"));
		Play("tap UIManager/Camera/end_of_episodes/closeButton\nframes 30");
		Visit("episode_1/quest_rewards");
		Play("click 200 600\nframes 30\ntap UIManager/Camera/episode_rewards/closeButton\nframes 60");
		Assert.Equal("q_memory_name", Text("quest_complete_window/questLabel"));
		Play(collect);
		// Each pop-up is named by the first path segment, and only an active one is tapped, so the
		// script fits whichever pop-up appeared.
		foreach (string window in new[] { "ios_rate/laterButton", "promo_window/closeButton" })
		{
			if (Window(window.Split('/')[0]).gameObject.activeInHierarchy)
			{
				Play("tap UIManager/Camera/" + window + "\nframes 30");
			}
		}

		Visit("episode_0/hob");
		// Plays a ranked round in the hob scene: the confirm tap, three finds, the console r
		// command, then closing the complete window. This completes q_visit, q_finds and q_rank in
		// that order.
		Play("click 250 400\nframes 60\ntap UIManager/Camera/hob_ranked_confirm/playButton\nframes 200\nclick 100 700\nclick 300 700\nclick 500 700\nframes 5\nkey C\nframes 30\ntype r\nkey Return\nframes 400\ntap UIManager/Camera/hob_ranked_complete/closeButton\nframes 200");
		foreach (string quest in new[] { "q_visit", "q_finds", "q_rank" })
		{
			Assert.Equal(quest + "_name", Text("quest_complete_window/questLabel"));
			Play(collect);
		}
		// Resets hob_parlor's rank and score so other tests start from an unplayed round.
		Puzzle parlor = myProfileManager.currentProfile.puzzles.getByName("hob_parlor");
		parlor.SetRanking(0);
		parlor.InitializeScore(0);
	}

	[Fact]
	public void ObjectivesAreActivatedCompletedDisabledAndStepped()
	{
		Visit("episode_0/quest_objectives");
		Assert.Contains("Two tasks are pinned to the board", Play("click 200 600"));
		// Only ids starting with q_ are compared, which ignores objectives the profile already
		// had.
		Assert.Equal(new[] { "q_obj_lamp", "q_obj_door" }, myProfileManager.currentProfile.objectives.getActive().Select(o => o.getId()).Where(id => id.StartsWith("q_")));
		Play("click 500 600\nclick 800 600");
		Assert.Equal(Objective.ObjectiveState.COMPLETE, State("q_obj_lamp"));
		// Completing the lamp leaves the door objective disabled rather than complete.
		Assert.Equal(Objective.ObjectiveState.INACTIVE, State("q_obj_door"));
		Play("click 1100 600");
		Assert.Equal(Objective.ObjectiveState.ACTIVE, State("q_obj_bell"));
		// The empty spot only prints a message, and the bell objective is finished by the next
		// click at 1100 300.
		Assert.Contains("Nothing is written there", Play("click 200 300"));
		Play("click 1100 300");
		Assert.Equal(Objective.ObjectiveState.COMPLETE, State("q_obj_bell"));
		Assert.DoesNotContain(myProfileManager.currentProfile.objectives.getActive(), o => o.getId().StartsWith("q_"));
	}

	[Fact]
	public void ALockedEpisodeStaysLockedUntilTheFirstEndsThenStarsOpenItsFirstSceneAndItsEndIsKept()
	{
		Visit("episode_0/quest_episodes");
		// Episode_1 stays locked and the empty frame has nothing to open, so no confirm window
		// appears.
		Assert.Contains("This memory is still locked", Play("click 200 600\nframes 30"));
		Assert.False(Window("ep_confirm").gameObject.activeInHierarchy);
		Assert.Contains("The frame is empty", Play("click 500 600\nframes 30"));
		Assert.False(Window("ep_confirm").gameObject.activeInHierarchy);

		// Completing episode 0 and granting 2 stars lets the locked episode open its confirm
		// window.
		Play("click 800 600\nframes 10\nkey C\nframes 30\ntype givestars 2\nkey Return\nframes 90");
		Assert.True(EpisodeManager.IsComplete("episode_0"));
		int stars = myProfileManager.currentProfile.Stars;
		int rolls = myProfileManager.currentProfile.LootCounter;
		Play("click 200 600\nframes 30");
		// Opening the confirm window rolls no loot. The play label shows the star cost of 2, which
		// is taken only when the episode is played.
		Assert.Equal(rolls, myProfileManager.currentProfile.LootCounter);
		Assert.Equal("episode_1", Text("ep_confirm/episodeTitle"));
		Assert.Equal("2", Text("ep_confirm/playButtonLabel"));
		Assert.Equal("q_medal", Text("ep_confirm/rewardItemLabel"));

		Assert.Contains("A memory of the old mill", Play("tap UIManager/Camera/ep_confirm/playButton\nframes 200"));
		Assert.Equal("episode_1/scene_quest_memory", Game.current.currentScene.id);
		Assert.Equal(stars - 2, myProfileManager.currentProfile.Stars);
		Play("click 200 600\nframes 30");
		Assert.True(EpisodeManager.IsComplete("episode_1"));
		Assert.True(Window("end_of_episodes").gameObject.activeInHierarchy);
		// Resets _episode_0_complete through the console after the end screen is closed.
		Play("tap UIManager/Camera/end_of_episodes/closeButton\nframes 30\nkey C\nframes 30\ntype setvar _episode_0_complete 0\nkey Return\nframes 90");
		Assert.False(Window("end_of_episodes").gameObject.activeInHierarchy);
	}

	[Fact]
	public void AnEpisodesRewardsAreLootedShownAndCountedAndTheFanfareFades()
	{
		Visit("episode_1/quest_rewards");
		ulong coins = myProfileManager.currentProfile.NCurrency;
		Play("click 200 600\nframes 30");
		Assert.True(Window("episode_rewards").gameObject.activeInHierarchy);
		Assert.Equal("q_medal", Text("episode_rewards/rewardItemLabel"));
		Assert.Equal("hob_parlor_name", Text("episode_rewards/singleHobRewardLabel"));
		Assert.Equal("q_exhibit Exhibit", Text("episode_rewards/exhibitLabel"));
		// The first claim adds 250 coins and puts q_medal in hand.
		Assert.Equal(coins + 250, myProfileManager.currentProfile.NCurrency);
		Assert.Equal((coins + 250).ToString("#,##0"), Text("currency_bar/coinsLabel"));
		Assert.Equal(ItemStatus.IN_HAND, myProfileManager.currentProfile.getItem("q_medal").Status);

		Assert.Contains("The rewards are put away", Play("tap UIManager/Camera/episode_rewards/closeButton\nframes 30"));
		Assert.False(Window("episode_rewards").gameObject.activeInHierarchy);
		if (Window("ios_rate").gameObject.activeInHierarchy)
		{
			Play("tap UIManager/Camera/ios_rate/laterButton\nframes 30");
		}
		// The boost is on for this one claim only. It doubles the 250 to 500, bringing the total
		// to coins + 750, and switching it off again keeps later tests unboosted.
		myProfileManager.currentProfile.DoubleCoinBoost = true;
		Play("click 200 600\nframes 30");
		myProfileManager.currentProfile.DoubleCoinBoost = false;
		Assert.Equal(coins + 750, myProfileManager.currentProfile.NCurrency);
		Play("tap UIManager/Camera/episode_rewards/closeButton\nframes 30");
		if (Window("ios_rate").gameObject.activeInHierarchy)
		{
			Play("tap UIManager/Camera/ios_rate/laterButton\nframes 30");
		}
		Assert.Contains("A fanfare plays", Play("click 500 600\nframes 5"));
		Assert.True(Service.get<Service_RewardScreen>().isActive);
		// The reward screen closes by itself within 120 frames.
		Play("frames 120");
		Assert.False(Service.get<Service_RewardScreen>().isActive);
	}

	[Fact]
	public void TheCongratsBoxRollsTheLastRoundsTallyAgainAndTheCoinStoreShowsItsPrices()
	{
		Visit("episode_1/quest_congrats");
		// Plays an unranked round. The ribbon click then rolls the tally again from the round's
		// InstanceScore.
		Play("click 200 600\nframes 200\nclick 100 700\nclick 300 700\nframes 400");
		Assert.Contains("The round is won", Play("tap UIManager/Camera/hob_unranked_complete/closeButton\nframes 60"));
		if (Window("promo_window").gameObject.activeInHierarchy)
		{
			Play("tap UIManager/Camera/promo_window/closeButton");
		}
		Assert.Contains("A ribbon is pinned on", Play("click 200 200\nframes 400"));
		Assert.Equal(myProfileManager.currentProfile.puzzles.getByName("q_hob_round").InstanceScore.ToString("#,##0"), Text("hob_tally/scoreLabel"));
		Assert.True(Window("hob_unranked_complete").gameObject.activeInHierarchy);
		Assert.Contains("The congratulations are over", Play("tap UIManager/Camera/hob_unranked_complete/closeButton\nframes 200"));
		Assert.False(Service.get<Service_CongratsBox>().isActive);
		Assert.Equal("episode_1/scene_quest_congrats", Game.current.currentScene.id);

		Play("click 500 600\nframes 30");
		// Reads all cost labels, inactive ones included, so the amount, currency code and symbol
		// are each checked.
		Assert.Equal(new[] { "1.00", "USD", "$" }, Window("currency_store_window").Find("coins/dragPanel/PageGrid/PageTemplate(Clone)/000100001_shop_coins_small/costLabel").GetComponentsInChildren<UILabel>(true).Select(label => label.text));
		Play("tap UIManager/Camera/currency_store_window/closeButton\nframes 30");
	}
}
