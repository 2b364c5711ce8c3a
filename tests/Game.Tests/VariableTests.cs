/*
 * Clicks the switches in the variables scene and checks the profile variables they change. It also
 * checks the conditions and switch cases those values select. The locked gameplay button changes
 * its label and shows its badge once the safe opens.
 */
using UnityEngine;
using Xunit;

public class VariableTests : GameTest
{
	[Fact]
	public void SwitchesChangeVariablesThatConditionsSwitchCasesAndTheLockedButtonFollow()
	{
		Assert.Contains("lamps = 0", Visit("episode_0/variables"));
		Transform button = GameObject.Find("UIManager/Camera/gameplay/locked_button").transform;
		Assert.Equal("Locked", button.Find("Label").GetComponent<UILabel>().text);
		Assert.False(button.Find("badge").gameObject.activeSelf);

		Assert.Contains("Too dark to find the safe", Play("click 950 400\nframes 5"));
		string output = Play("click 450 450\nframes 5\nclick 950 400\nframes 5");
		Assert.Contains("lamps = 1", output);
		Assert.Contains("The dial is too dim to read", output);
		Assert.DoesNotContain("The room is bright", output);

		// The second lamp click takes lamps from 1 to 2. The room then turns bright, the safe
		// opens, and fuses becomes 1.
		output = Play("click 450 450\nframes 5\nclick 950 400\nframes 5");
		Assert.Contains("The room is bright", output);
		Assert.Equal("lamp_bright", Game.current.currentScene.getWidgetByPath("lamp").GetComponentInChildren<UISprite>().spriteName);
		Assert.Contains("The safe opens", output);
		Assert.Contains("fuses = 1", output);
		Assert.Equal("Open", button.Find("Label").GetComponent<UILabel>().text);
		Assert.True(button.Find("badge").gameObject.activeSelf);

		// The click at 650 450 drops lamps back to 1, and the next lamp click returns it to 2, as
		// the final getVar check confirms.
		Assert.Contains("lamps = 1", Play("click 650 450\nframes 5"));
		Assert.Contains("The room is bright", Play("click 450 450\nframes 5"));
		Assert.Equal(2, myProfileManager.currentProfile.getVar("lamps"));
	}
}
