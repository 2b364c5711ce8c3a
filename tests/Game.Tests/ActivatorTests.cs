/*
 * Drives the activators scene with scripted clicks, drags and frame waits and checks the lines it
 * prints. Timer activators must keep firing over 90 frames, and a missing activator type must be
 * reported by name. Click and drag activators must respond, and one activator must fire just once.
 * One timer must stop once its source is stopped, and the cabinet sub-scene must hold later clicks
 * until its close button is tapped.
 */
using Xunit;

public class ActivatorTests : GameTest
{
	[Fact]
	public void ActivatorsFireOnTheirEventsUntilDisabledOrUsedUp()
	{
		string entry = Visit("episode_0/activators");
		Assert.Contains("The hall of activators", entry);
		Assert.Contains("Couldn't find an activator of type 'Haunting'", entry);
		Assert.Contains("The cuckoo calls once", entry);
		// The cuckoo already called on entry, so these 90 frames must bring the clock and the tap
		// again but never the cuckoo.
		string timers = Play("frames 90");
		Assert.Contains("The clock ticks", timers);
		Assert.Contains("The tap drips", timers);
		Assert.DoesNotContain("The cuckoo", timers);

		Assert.Contains("The candle flickers", Play("click 320 410\nframes 2"));
		string swept = Play("drag 100 400 690 390\nframes 2");
		Assert.Contains("The candle steadies", swept);
		Assert.Contains("The lamp glows", swept);
		// Both pendulum drags end at 505,645. Only the start point differs, and this first one
		// must print nothing about the pull.
		Assert.DoesNotContain("The pendulum pulls", Play("drag 700 100 505 645\nframes 2"));
		Assert.Contains("The pendulum stops", Play("click 1100 200\nframes 2"));
		Assert.Contains("The pendulum pulls toward the clock", Play("drag 60 60 505 645\nframes 2"));
		// After the click that stops the pendulum, the clock timer must be silent for 90 frames
		// while the tap keeps dripping.
		timers = Play("frames 90");
		Assert.DoesNotContain("The clock ticks", timers);
		Assert.Contains("The tap drips", timers);

		Assert.Contains("The bell rings", Play("click 1100 700\nframes 2"));
		Play("click 900 700\nframes 2");
		Assert.False(Service.get<Service_Sound>().isActive);
		Assert.Contains("The bell rings", Play("click 1100 700\nframes 2"));

		// Thirty frames after the click, the riddle line must appear exactly once, not once per
		// frame.
		Assert.Single(Play("click 975 125\nframes 30").Split('\n'), line => line == "The riddle is solved");

		Assert.Contains("The cabinet is opened", Play("click 100 150\nframes 2"));
		Play("tap UIManager/Camera/subscene_panel/closeButton\nframes 2");
		// After closing, the same click must not print the opening line again, yet the cabinet
		// must still be the current sub-scene, so it is closed once more before the test ends.
		Assert.DoesNotContain("The cabinet is opened", Play("click 100 150\nframes 2"));
		Assert.Equal("cabinet", Game.current.currentScene.currentSubScene.id);
		Play("tap UIManager/Camera/subscene_panel/closeButton\nframes 2");
	}
}
