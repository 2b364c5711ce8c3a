/*
 * Plays the scripts scene with clicks and frame steps, then checks the log. Delayed actions fire
 * in order over later frames. A random choice prints exactly one of its two outcomes. A sent
 * message reaches its listener.
 */
using Xunit;

public class ScriptTests : GameTest
{
	[Fact]
	public void ClickedActivatorsRunTheirScriptsActionsInTheirOrderAndTime()
	{
		Visit("episode_0/scripts");

		string early = Play("click 200 600\nframes 15");
		Assert.Contains("ding", early);
		Assert.DoesNotContain("dong", early);
		string late = Play("frames 60");
		Assert.True(late.IndexOf("dong") < late.IndexOf("the bell is quiet"));

		Assert.Contains("Hello from a global script", Play("click 500 600\nframes 30"));
		string dice = Play("click 800 600");
		Assert.True(dice.Contains("heads") ^ dice.Contains("tails"));
		Assert.DoesNotContain("tock", Play("click 200 300\nframes 10\nclick 500 300\nframes 120"));
		Assert.Contains("The listener got the message", Play("click 800 300"));
	}
}
