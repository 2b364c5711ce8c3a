/*
 * Checks the presentation that scene actions drive: conversations and thoughts filling the
 * dialogue box, tutorial help boxes chained onto their targets, music, ambient and effect sounds,
 * a film of reels, and the reminders scheduled at game start. Clicks in Play scripts fire the
 * actions, and the tests read the resulting widget, service and profile state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PresentationTests : GameTest
{
	/// <summary>
	/// Taps the dialogue box's continue button and gives it ten frames to show the next line or
	/// close.
	/// </summary>
	const string Continue = "tap UIManager/Camera/dialogue_box/ContinueButton\nframes 10";

	[Fact]
	public void ConversationsAndThoughtsSpeakLineByLineInTheDialogueBox()
	{
		Visit("episode_0/parlour");
		Gui_DialogueBox box = (Gui_DialogueBox)GuiManager.current.getGui("dialogue_box");
		Play("click 200 600\nframes 10");
		Assert.Equal("Good evening. The master is expected shortly.", box.textLabel.text);
		Assert.Equal("Butler", box.nameLabel.text);
		Assert.Equal("butler", box.portraitSprite.spriteName);
		Play(Continue);
		Assert.Equal("Then I shall wait in the parlour.", box.textLabel.text);
		Assert.Contains("The butler bows and leaves", Play(Continue));
		Assert.False(box.gameObject.activeSelf);

		Play("click 500 300\nframes 10");
		Assert.Equal("portraits/inspector", myProfileManager.currentProfile.Default_portrait);
		Assert.Equal("I look like the inspector now.", box.textLabel.text);
		Assert.Equal("inspector", box.portraitSprite.spriteName);
		Play(Continue + "\nclick 200 300\nframes 10");
		Assert.Equal("detective", box.nameLabel.text);
		Assert.Contains("The detective looks away from the mirror", Play(Continue));
		// A click whose conversation id is missing logs an error and leaves no conversation
		// running.
		Assert.Contains("Conversation 'talk_nobody' not found", Play("click 800 600\nframes 10"));
		Assert.False(Service.get<Service_Conversation>().IsConversationActive);
	}

	[Fact]
	public void HelpBoxesPointAtTheirTargetsOneAfterAnother()
	{
		Visit("episode_0/parlour");
		// Resets unlocked before the help chain starts. The click then enables tutorial mode and
		// records the parlour help in PlayerPrefs under a key prefixed with the user id.
		myProfileManager.currentProfile.setVar("unlocked", 0);
		Gui_HelpBox help = GuiManager.current.helpBox;
		Play("click 800 400\nframes 10");
		Assert.True(myProfileManager.currentProfile.TutorialMode);
		Assert.Equal(1, PlayerPrefs.GetInt(Main.UserID + ".tutorial_parlour_help", 0));
		Assert.True(help.busy);
		Assert.Equal("Tap the butler to talk to him.", help.DialogueBox.textLabel.text);
		Assert.Equal("butler", help.TargetWidget.id);
		Assert.True(help.helpArrow.gameObject.activeSelf);

		// While the help box is busy, a click away from its target starts no conversation, but the
		// butler at 200 600 does.
		Play("click 500 600\nframes 10");
		Assert.False(Service.get<Service_Conversation>().IsConversationActive);
		Play("click 200 600\nframes 10");
		Assert.True(Service.get<Service_Conversation>().IsConversationActive);
		Play(Continue);
		Assert.Equal("This button opens when you are ready.", help.DialogueBox.textLabel.text);
		Assert.False(help.DialogueBox.ContinueButton.activeSelf);
		// With continue hidden, this help step is closed by tapping its target. That tap also
		// removes the UIHelpboxCallback from the button.
		GameObject locked = GameObject.Find("UIManager/Camera/gameplay/locked_button");
		Assert.NotNull(locked.GetComponent<UIHelpboxCallback>());
		Play("tap UIManager/Camera/gameplay/locked_button\nframes 10");
		Assert.False(help.busy);
		Assert.Null(locked.GetComponent<UIHelpboxCallback>());
		Play(Continue);

		string output = Play("click 1100 700\nframes 10");
		// An action naming a missing window logs the missing gui without throwing. The lamp help
		// still shows and then ends by itself within 60 frames.
		Assert.Contains("Unable to find gui 'no_such_window'", output);
		Assert.DoesNotContain("Exception", output);
		Assert.Equal("The lamp is lit.", help.DialogueBox.textLabel.text);
		Assert.Contains("The lamp help is read", Play("frames 60"));
		Assert.False(help.busy);
	}

	[Fact]
	public void SoundsMusicAndMoviesFollowTheSceneActions()
	{
		Visit("episode_0/music");
		Assert.True(MusicSound.areTracksPlaying(new List<string> { "mus_parlour_calm", "mus_parlour_tense" }));
		Assert.True(MusicSound.musicSources[0].volume > 0f);
		Assert.True(AmbientSound.areClipsPlaying(new List<string> { "amb_clock" }));

		AudioClip kettle = SoundsManager.requestAudioClip("sfx_kettle");
		Play("click 500 600\nframes 2");
		Assert.True(Service_Sound.isPlaying(kettle));
		Play("click 800 600\nframes 2");
		Assert.False(Service_Sound.isPlaying(kettle));

		Play("click 1100 600\nframes 2");
		Assert.True(AmbientSound.areClipsPlaying(new List<string> { "amb_rain", "amb_fire" }));
		Play("click 1100 300\nframes 100");
		Assert.False(AmbientSound.areClipsPlaying(new List<string> { "amb_rain" }));
		Assert.True(AmbientSound.areClipsPlaying(new List<string> { "amb_fire" }));

		// Over these 90 frames the music moves from the first source, which falls silent, to the
		// second.
		Play("click 200 300\nframes 90");
		Assert.Equal(0f, MusicSound.musicSources[0].volume);
		Assert.True(MusicSound.musicSources[1].volume > 0f);
		Assert.Contains("Anction_ChangeMusic was activated", Play("click 500 300\nframes 90"));
		Assert.Equal(0f, MusicSound.musicSources[1].volume);
		Play("click 800 300\nframes 2");
		// Stopping the music leaves the second music slot null.
		Assert.Null(MusicSound.musicSources[1]);

		// The film advances reel by reel. After ten frames only the first reel is shown, and after
		// sixty more the last sprite, film_2, is up.
		string output = Play("click 800 100\nframes 10");
		Assert.Contains("The film shows the first reel", output);
		Assert.DoesNotContain("second reel", output);
		output = Play("frames 60");
		Assert.Contains("The film shows the second reel", output);
		Assert.Contains("The film shows the last reel", output);
		Assert.Equal("film_2", ((UISprite)Game.current.currentScene.getWidgetByPath("film").graphic).spriteName);
		Assert.DoesNotContain("doesn't exist", Play("click 500 450\nframes 60"));
		Assert.Contains("Couldn't cast 'screen'", Play("click 1100 50\nframes 2"));
	}

	[Fact]
	public void TheGameStartSchedulesTheDefaultReminders()
	{
		// No scene is visited, so these reminders come from game start. Times are seconds ahead: 7
		// * 86400 is seven days, and each range allows up to 600 seconds already elapsed.
		List<AndroidNotificationBuilder> scheduled = SA_Singleton<AndroidNotificationManager>.instance.notifications;
		Assert.Equal(new[] { 1, 2, 4 }, scheduled.ConvertAll(n => n.Id));
		Assert.Equal("The manor misses you", scheduled[0].Title);
		Assert.InRange(scheduled[0].Time, 7 * 86400 - 600, 7 * 86400);
		Assert.InRange(scheduled[1].Time, 30 * 86400 - 600, 30 * 86400);
		Assert.Equal("The first case is still open", scheduled[2].Title);
		Assert.InRange(scheduled[2].Time, 3 * 86400 - 600, 3 * 86400);
	}
}
