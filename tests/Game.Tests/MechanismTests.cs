using System.Linq;
using UnityEngine;
using Xunit;

public class MechanismTests : GameTest
{
	static Widget At(string path)
	{
		return Game.current.currentScene.getWidgetByPath(path);
	}

	static string Enter(string scene)
	{
		string output = Visit("episode_0/" + scene);
		Main.instance.OnHoverDelegate(null, true);
		return output;
	}

	static Puzzle.Status Status(string puzzle)
	{
		return myProfileManager.currentProfile.puzzles.getByName(puzzle).status;
	}

	[Fact]
	public void PegsTakeDraggedItemsAndTheSafeOpensForItsSecretOrder()
	{
		string[] solution = Enter("mech_pegs").Split('\n').Where(line => line.StartsWith("gem_")).ToArray();
		Assert.Equal(2, solution.Length);
		Assert.Contains("The cup is on the wrong hook", Play("drag 150 500 350 650\nframes 5"));
		Assert.Contains("The cup hangs on its hook", Play("drag 350 650 150 650\nframes 5"));
		Assert.Same(At("board.cup"), ((Peg)At("board.hook_a")).occupant);

		string first = solution[0] == "gem_red" ? "800 500" : "1000 500";
		string second = solution[0] == "gem_red" ? "1000 500" : "800 500";
		Assert.DoesNotContain("The safe opens", Play("drag " + second + " 800 700\nframes 5\ndrag " + first + " 1000 700\nframes 5"));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_pegs"));
		string output = Play("drag 800 700 1000 700\nframes 5");
		Assert.Contains("The safe opens", output);
		Assert.Single(output.Split('\n'), line => line == "The pegs puzzle is complete");
		Assert.Equal(solution[0], ((Peg)At("safe.slot_1")).occupant.id);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_pegs"));
	}

	[Fact]
	public void FusesGoInWhereNoOtherFuseSharesARowColumnOrDiagonal()
	{
		Enter("mech_fuses");
		Assert.Contains("A fuse clicks in", Play("drag 670 600 280 640\nframes 5"));
		Assert.Same(At("fusebox.fuse_1"), ((FusePeg)At("fusebox.socket_0_1")).occupant);
		Assert.Contains("The fuses spark and one pops out", Play("drag 780 600 400 640\nframes 5"));
		Assert.Null(((FusePeg)At("fusebox.socket_0_1")).occupant);
		Assert.Equal("520,50", At("fusebox.fuse_1").location.ToString());

		string output = Play("drag 400 640 520 520\nframes 5\ndrag 670 600 280 640\nframes 5\ndrag 890 600 160 400\nframes 5");
		Assert.DoesNotContain("The lights come on", output);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_fuses"));
		output = Play("drag 1000 600 400 280\nframes 5");
		Assert.Contains("The lights come on", output);
		Assert.Contains("The fuses puzzle is complete", output);
		Assert.True(((FuseWorkspace)At("fusebox")).bWon);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_fuses"));
	}

	[Fact]
	public void ValvesTurnedByHandlesMoveTheirGaugesAndOnlyTheRightTotalLetsTheSteamFlow()
	{
		Enter("mech_gears");
		string output = Play("click 450 250\nframes 5\nclick 450 250\nframes 5\nclick 150 250\nframes 5");
		Assert.Equal(3, output.Split("Too little steam").Length - 1);
		Assert.Contains("Too much steam", Play("click 150 250\nframes 5"));
		Assert.Contains("Could not find valve 'valves.valve_x'", Play("click 750 250\nframes 5"));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_gears"));

		output = Play("click 600 250\nframes 30");
		Assert.Contains("The steam flows just right", output);
		Assert.Contains("The gears puzzle is complete", output);
		Assert.Equal(Valve.ValveState.HALF, ((Valve)At("valves.valve_b")).currentState);
		Assert.Equal(270f, At("valves.gauge_a").transform.localEulerAngles.z, 1);
		Assert.Equal(360f - 86.7f, At("valves.gauge_goal").transform.localEulerAngles.z, 1);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_gears"));
	}
}
