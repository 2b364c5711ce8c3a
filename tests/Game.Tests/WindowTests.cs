/*
 * Drives GUI windows through scene actions and through direct darkener and counter calls. Actions
 * open and close named windows, and log a message for an unknown target or one that is not a
 * window. The rating popup darkens the screen until it closes. The cursor id follows where a drag
 * ends, and the tooltip stays transparent.
 */
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
	[Fact]
	public void ActionsOpenAndCloseWindowsAndPopupsAndTheCursorFollowsThePointerWithItsTooltipHidden()
	{
		Visit("episode_0/windows");
		GameObject note = GuiManager.current.getGui("note").gameObject;
		Play("click 200 600\nframes 5");
		Assert.True(note.activeSelf);
		Play("click 500 600\nframes 5");
		Assert.False(note.activeSelf);
		string output = Play("click 1100 600\nframes 5");
		Assert.Contains("Can't find target gui 'no_such_window'", output);
		Assert.Contains("target gui 'cursor' does not implement the GuiWindow interface", output);

		Play("click 800 600\nframes 30");
		Assert.True(GuiManager.current.getGui("ios_rate").gameObject.activeSelf);
		// The darkener panel sits at 0.5 alpha while the popup is open and returns to 0 when the
		// rate button closes it. Rating also stores the bundle version under
		// ios_app_version_rated.
		Assert.Equal(0.5f, UIDarkener.Instance.GetComponent<UIPanel>().alpha, 2);
		Assert.Contains("OpenURL store/rate_the_manor", Play("tap UIManager/Camera/ios_rate/rateButton\nframes 30"));
		Assert.False(GuiManager.current.getGui("ios_rate").gameObject.activeSelf);
		Assert.Equal(0f, UIDarkener.Instance.GetComponent<UIPanel>().alpha, 2);
		Assert.Equal(BundleVersionBindings.BundleVersion, myProfileManager.currentProfile.getUserProperty("ios_app_version_rated"));

		Play("click 200 300\nframes 5");
		Assert.True(Game.current.currentScene.getWidgetByPath("sea_chart").visible);
		Assert.True(Game.current.currentScene.getWidgetByPath("star_chart").visible);
		output = Play("click 500 300\nframes 5");
		Assert.Contains("OpenURL manual/case_notes.html", output);
		// Two parts after the split mean exactly one OpenURL line in that output.
		Assert.Equal(2, output.Split("OpenURL").Length);

		UILabel tip = GameObject.Find("UIManager/Camera/tooltip/text").GetComponent<UILabel>();
		Play("drag 640 750 800 300\nframes 40");
		Assert.Equal("magnify", Gui_Cursor.instance.cursorID);
		Play("drag 800 300 1100 300\nframes 40");
		Assert.Equal("hand", Gui_Cursor.instance.cursorID);
		Assert.Equal(0f, tip.alpha);
	}

	[Fact]
	public void TheSubsceneFrameFitsTheViewportAndTheBarClipsToTheScreen()
	{
		Visit("episode_0/subscenes");
		Play("click 200 600\nframes 5");
		Transform frame = GameObject.Find("UIManager/Camera/subscene_panel/frame").transform;
		// With the drawer subscene open, the frame is scaled to fixed viewport dimensions.
		Assert.Equal(new Vector3(820f, 520f, 1f), frame.localScale);
		Play("click 1030 160\nframes 5");
		// After the drawer closes, the inventory bar's clip width is the screen width minus 20.
		Assert.Equal(Screen.width - 20f, GameObject.Find("UIManager/Camera/inventory/MainBar/bar/inventoryBar").GetComponent<UIPanel>().clipRange.z);
	}

	[Fact]
	public void TheDarkenerStaysOffWhenItsWindowHidesBeforeTheDelayAndCountersRollOverTheirTime()
	{
		GameObject note = GuiManager.current.getGui("note").gameObject;
		// Hide comes before the 0.5 s delay has passed, so the darkener never fades in and its
		// alpha is still 0 after 60 frames.
		UIDarkener.Instance.Show(note, 0.5f);
		UIDarkener.Instance.Hide(note);
		Play("frames 60");
		Assert.Equal(0f, UIDarkener.Instance.GetComponent<UIPanel>().alpha);

		Play("add Counter UILabel UIRollingCounter");
		UIRollingCounter counter = GameObject.Find("Counter").GetComponent<UIRollingCounter>();
		UILabel label = counter.GetComponent<UILabel>();
		// Init starts the counter at 0, and SetLabel rolls it to 3 over 0.5 s with a + prefix.
		// After 2 frames the label still reads +0, and after 20 more frames it reads +3.
		counter.Init(0, "#,##0", "+", string.Empty, true);
		counter.SetLabel(3, "#,##0", "+", string.Empty, 0.5f, true);
		Play("frames 2");
		Assert.Equal("+0", label.text);
		Play("frames 20");
		Assert.Equal("+3", label.text);
	}
}
