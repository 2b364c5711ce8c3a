/*
 * Plays hidden-object rounds from the hob scene. A ranked door must ask for confirmation before
 * its round starts, while an unranked door starts at once. Finds must raise the score and the
 * found count, and rapid clicks on one spot must trigger the overclick effect and block finds. The
 * skip command must complete a round, and after a ranked round the tally and result windows must
 * show the score. The rank, best score and stars must all be recorded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HobTests : GameTest
{
	static Gui Window(string id)
	{
		return GuiManager.current.getGui(id);
	}

	static Puzzle Round(string id)
	{
		return myProfileManager.currentProfile.puzzles.getByName(id);
	}

	[Fact]
	public void ARankedDoorConfirmsThenStartsARoundWithItsItemsListedInOrder()
	{
		Visit("episode_0/hob");
		// The confirm window opens while the scene is still the hob, so the round starts only on
		// its play button.
		Play("click 250 400\nframes 60");
		Gui confirm = Window("hob_ranked_confirm");
		Assert.True(confirm.gameObject.activeInHierarchy);
		Assert.Equal("hob_parlor_name", confirm.transform.Find("hobTitle").GetComponent<UILabel>().text);
		Assert.Equal("episode_0/scene_hob", Game.current.currentScene.id);

		Play("tap UIManager/Camera/hob_ranked_confirm/playButton\nframes 200");
		Assert.Equal("episode_0/scene_rhog_parlor", Game.current.currentScene.id);
		Service_RHog rhog = Service.get<Service_RHog>();
		Assert.True(rhog.isActive);
		// Seven items are counted, but the bar must list six labels, in alphabetical order.
		Assert.Equal(7, rhog.TotalNumItems);
		Gui_RHogBar bar = (Gui_RHogBar)Window("rhog_bar");
		Assert.Equal(new[] { "anchor", "candle", "coins", "feather", "teapot", "umbrella" }, bar.registeredLabels.Select(label => label.Label.text));
		Assert.Equal("7", bar.itemsTotalLabel.text);
		// The coins label of the currency bar is hidden during the round.
		Assert.False(Window("currency_bar").transform.Find("coinsLabel").gameObject.activeSelf);
	}

	[Fact]
	public void ClicksFindItemsOverclicksArePenalisedHintsPointAndTheSkipEndsTheRound()
	{
		Visit("episode_0/hob");
		// This door has no confirm window, and its click alone starts the attic round.
		Assert.Contains("Up to the attic round", Play("click 1000 400\nframes 200"));
		Service_RHog rhog = Service.get<Service_RHog>();
		Gui_RHogBar bar = (Gui_RHogBar)Window("rhog_bar");

		// Of these two clicks exactly one must find an item, worth at least 100 points.
		Play("click 100 700\nclick 100 150\nframes 5");
		Assert.Equal(1, rhog.NumFoundItems);
		Assert.True(rhog.getRHogScore() >= 100);
		Assert.Equal("1", bar.itemsFoundLabel.text);

		// Four clicks on one empty spot must trigger the overclick effect, and the find click that
		// follows must not count.
		Play("click 640 400\nclick 640 400\nclick 640 400\nclick 640 400\nframes 5");
		Assert.True(bar.overclickEffect.gameObject.activeInHierarchy);
		Play("click 300 700\nframes 5");
		Assert.Equal(1, rhog.NumFoundItems);

		// After 160 frames the spyglass hint must show "1". Using it must mark the anchor with a
		// particle and drop the count to "0".
		Play("frames 160");
		Assert.Equal("1", bar.numGlass.text);
		Assert.Contains("A hint points the way", Play("tap UIManager/Camera/rhog_bar/GlassHintButton\nframes 5"));
		Assert.NotNull(GameObject.Find("(Particle) anchor"));
		Assert.Equal("0", bar.numGlass.text);

		string skipped = Play("key C\nframes 30\ntype r\nkey Return\nframes 30");
		Assert.Contains("The round is skipped", skipped);
		Assert.Contains("The attic round is complete", skipped);
		// The skip must mark the round COMPLETED and turn the skip bar off.
		Assert.Equal(Puzzle.Status.COMPLETED, Round("hob_attic").status);
		Assert.False(Service.get<Service_Hint>().isSkipBarOn());
		Assert.Contains("Back from the round", Play("frames 400\ntap UIManager/Camera/hob_unranked_complete/closeButton\nframes 200"));
		Assert.Equal("episode_0/scene_hob", Game.current.currentScene.id);
	}

	[Fact]
	public void TheTallyCountsUpThenTheRankedResultShowsAndTheRankAndBestScoreStay()
	{
		int stars = myProfileManager.currentProfile.Stars;
		Visit("episode_0/hob");
		Play("click 250 400\nframes 60\ntap UIManager/Camera/hob_ranked_confirm/playButton\nframes 200");
		Play("click 100 700\nclick 300 700\nclick 500 700\nclick 700 700\nclick 900 700\nclick 100 150\nclick 300 150\nframes 400");

		Puzzle parlor = Round("hob_parlor");
		// The expected text groups thousands: a score of 12345 becomes "12,345".
		string score = parlor.InstanceScore.ToString("#,##0");
		Gui_HOBTallyScreen tally = (Gui_HOBTallyScreen)Window("hob_tally");
		Assert.Equal(score, tally.scoreLabel.GetComponent<UILabel>().text);
		Gui_HOBRankedCompleteWindow result = (Gui_HOBRankedCompleteWindow)Window("hob_ranked_complete");
		Assert.True(result.gameObject.activeInHierarchy);
		Assert.Equal(score, result.scoreLabel.text);
		Assert.Equal(score, result.scoreSlots[0].scoreLabel.text);
		Assert.Equal(1, parlor.Ranking);
		// A first place must add exactly one star.
		Assert.Equal(stars + 1, myProfileManager.currentProfile.Stars);
		Assert.Equal(parlor.InstanceScore, myProfileManager.currentProfile.GetHighScore("hob_parlor"));

		Assert.Contains("Back from the round", Play("tap UIManager/Camera/hob_ranked_complete/closeButton\nframes 200"));
		Assert.Equal("episode_0/scene_hob", Game.current.currentScene.id);
		List<object> kept = (List<object>)((Dictionary<string, object>)myProfileManager.currentProfile.UserObject["puzzleScores"])["hob_parlor"];
		// The rank is stored as a short, and a boxed int 1 would not be equal to it here.
		Assert.Equal((short)1, kept[0]);
	}
}
