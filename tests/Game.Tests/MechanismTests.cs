/*
 * Plays each mechanism scene through clicks and drags: pegs and a safe, fuses, valves, sliders,
 * crates, pieces, dials, a trail and a gear train. Each test checks widget positions, rotations
 * and occupants found by dotted paths under the current scene. It also checks the printed lines
 * and that the scene's puzzle turns COMPLETED only once the mechanism is won. Partial solutions
 * must leave the puzzle UNSTARTED.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MechanismTests : GameTest
{
	static Widget At(string path)
	{
		// Widget paths are dotted, a workspace then a child, such as "board.cup".
		return Game.current.currentScene.getWidgetByPath(path);
	}

	static string Enter(string scene)
	{
		return Visit("episode_0/" + scene);
	}

	static Puzzle.Status Status(string puzzle)
	{
		return myProfileManager.currentProfile.puzzles.getByName(puzzle).status;
	}

	[Fact]
	public void PegsTakeDraggedItemsAndTheSafeOpensForItsSecretOrder()
	{
		// The pegs scene prints its secret order on entry as lines starting with "gem_", and
		// exactly two are expected.
		string[] solution = Enter("mech_pegs").Split('\n').Where(line => line.StartsWith("gem_")).ToArray();
		Assert.Equal(2, solution.Length);
		Assert.Contains("The cup is on the wrong hook", Play("drag 150 500 350 650\nframes 5"));
		Assert.Contains("The cup hangs on its hook", Play("drag 350 650 150 650\nframes 5"));
		// After the second drag the cup must be the occupant of hook_a.
		Assert.Same(At("board.cup"), ((Peg)At("board.hook_a")).occupant);

		// The red gem starts at 800,500, and the other at 1000,500. If the order is gem_red first,
		// first is "800 500" and second is "1000 500". Otherwise the two are swapped.
		string first = solution[0] == "gem_red" ? "800 500" : "1000 500";
		string second = solution[0] == "gem_red" ? "1000 500" : "800 500";
		// The gems are placed in the wrong order: the second gem goes to the 800,700 slot and the
		// first to 1000,700.
		Assert.DoesNotContain("The safe opens", Play("drag " + second + " 800 700\nframes 5\ndrag " + first + " 1000 700\nframes 5"));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_pegs"));
		// A wrong order must show amber on the first light and leave the puzzle unstarted.
		Assert.Equal("light_amber", ((UISprite)At("safe.light_1").graphic).spriteName);
		// Moving the gem in the 800,700 slot onto 1000,700 must leave solution[0] in slot_1 and
		// open the safe.
		string output = Play("drag 800 700 1000 700\nframes 5");
		Assert.Contains("The safe opens", output);
		// Completion must be printed exactly once.
		Assert.Single(output.Split('\n'), line => line == "The pegs puzzle is complete");
		Assert.Equal(solution[0], ((Peg)At("safe.slot_1")).occupant.id);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_pegs"));
		Assert.Equal("light_green", ((UISprite)At("safe.light_2").graphic).spriteName);
	}

	[Fact]
	public void FusesGoInWhereNoOtherFuseSharesARowColumnOrDiagonal()
	{
		Enter("mech_fuses");
		// The first fuse must take socket 0_1.
		Assert.Contains("A fuse clicks in", Play("drag 670 600 280 640\nframes 5"));
		Assert.Same(At("fusebox.fuse_1"), ((FusePeg)At("fusebox.socket_0_1")).occupant);
		// A second fuse placed where it conflicts must pop the first one out of its socket and
		// send it back to 520,50.
		Assert.Contains("The fuses spark and one pops out", Play("drag 780 600 400 640\nframes 5"));
		Assert.Null(((FusePeg)At("fusebox.socket_0_1")).occupant);
		Assert.Equal("520,50", At("fusebox.fuse_1").location.ToString());

		// Three fuses are placed without conflict, but the lights must stay off until the fourth
		// drag below.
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
		// The spare widget's state must carry a winningValue other than "-1" as soon as the scene
		// is entered.
		Assert.NotEqual("-1", At("spare").getState().rawData.dataList["winningValue"]);
		string output = Play("click 450 250\nframes 5\nclick 450 250\nframes 5\nclick 150 250\nframes 5");
		// Each of the first three clicks must print "Too little steam", so splitting gives four
		// parts.
		Assert.Equal(3, output.Split("Too little steam").Length - 1);
		Assert.Contains("Too much steam", Play("click 150 250\nframes 5"));
		// A handle tied to a missing valve must report the path it looked up.
		Assert.Contains("Could not find valve 'valves.valve_x'", Play("click 750 250\nframes 5"));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_gears"));

		// This click must bring the total to the winning value, so the later checks see the
		// finished state.
		output = Play("click 600 250\nframes 30");
		Assert.Contains("The steam flows just right", output);
		Assert.Contains("The gears puzzle is complete", output);
		Assert.Equal(Valve.ValveState.HALF, ((Valve)At("valves.valve_b")).currentState);
		// Gauge angles are compared to one decimal place.
		Assert.Equal(270f, At("valves.gauge_a").transform.localEulerAngles.z, 1);
		// Unity reports local Euler angles from 0 to 360, so a turn of -86.7 degrees reads as
		// 273.3.
		Assert.Equal(360f - 86.7f, At("valves.gauge_goal").transform.localEulerAngles.z, 1);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_gears"));

		// Leaving for another scene and coming back must restore the valve states, with valve_a
		// FULL.
		Enter("mech_dials");
		Enter("mech_gears");
		Assert.Equal(Valve.ValveState.FULL, ((Valve)At("valves.valve_a")).currentState);
	}
	[Fact]
	public void SlidersMoveAlongTheirLinesAndTheBoltOpensOnlyOnceUnlockedAndPushedHome()
	{
		Enter("mech_sliding");
		SlideClickItem bolt = (SlideClickItem)At("bolt");
		Play("drag 150 650 550 650\nframes 30");
		// While the latch is down, the drag must not move the bolt from the start of its line.
		Assert.Equal(0f, bolt.positionOnLine);
		Assert.Contains("The latch lifts", Play("click 150 250\nframes 5"));
		Assert.DoesNotContain("The bolt slides open", Play("drag 150 650 350 650\nframes 30"));
		// The drag from 150 to 350 covers half of the 150 to 550 run, so the bolt must sit at 0.5,
		// with its shadow at the same point on its own line.
		Assert.Equal(0.5f, bolt.positionOnLine, 2);
		Assert.Equal(0.5f, ((SlidableItem)At("bolt_shadow")).positionOnLine, 2);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_sliding"));

		string output = Play("drag 350 650 550 650\nframes 30");
		Assert.Contains("The bolt slides open", output);
		Assert.Contains("The sliding puzzle is complete", output);
		// Pushed home, the bolt must rest at 500,100 with the shadow at 500,250.
		Assert.Equal("500,100", bolt.location.ToString());
		Assert.Equal("500,250", At("bolt_shadow").location.ToString());
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_sliding"));

		Play("drag 750 650 750 450\nframes 30\ndrag 750 250 950 350\nframes 5");
		// The drawer must move up to 700,300 and keep its size. The drag that follows must put the
		// key at 900,400.
		Assert.Equal("700,300", At("drawer").location.ToString());
		Assert.Equal("200,150", At("drawer").size.ToString());
		Assert.Equal("900,400", At("key").location.ToString());
	}
	[Fact]
	public void CratesSlideUntilTheyMeetAnotherTheRestartPutsThemBackAndTheSpecialOneLeavesByTheExit()
	{
		Enter("mech_crates");
		Transform crate = GameObject.Find("crate").transform;
		Transform barrel = GameObject.Find("barrel").transform;
		// A "Post(Clone)" object must exist, so the scene must spawn at least one post from a
		// prefab on entry.
		Assert.NotNull(GameObject.Find("Post(Clone)"));
		Transform cart = GameObject.Find("cart").transform;
		Transform lift = GameObject.Find("lift").transform;
		Play("drag 400 645 100 645\nframes 10");
		// Positions are world coordinates. The cart must stop at -550,180 rather than at the
		// drag's end point.
		Assert.Equal(new Vector3(-550f, 180f, 0f), cart.position);
		Play("drag 200 645 900 645\nframes 10\ndrag 1160 506 1160 750\nframes 10");
		Assert.Equal(new Vector3(-100f, 180f, 0f), cart.position);
		// The cart must move to -100,180 and the lift to 650,200 after these two drags.
		Assert.Equal(new Vector3(650f, 200f, 0f), lift.position);
		Play("drag 1160 660 1160 300\nframes 10");
		Assert.Equal(new Vector3(650f, -150f, 0f), lift.position);
		Play("drag 400 428 900 428\nframes 10\ndrag 640 428 900 560\nframes 10");
		// The crate must stop at -100,-100 and the barrel at 0,50, each where it meets something.
		Assert.Equal(new Vector3(-100f, -100f, 0f), crate.position);
		Assert.Equal(new Vector3(0f, 50f, 0f), barrel.position);
		Play("drag 240 428 640 428\nframes 10\nclick 240 737\nframes 10");
		// The click at 240,737 must leave the crate at -300,-100, the barrel at 0,-100 and the
		// left wall at -500,-100.
		Assert.Equal(new Vector3(-300f, -100f, 0f), crate.position);
		Assert.Equal(new Vector3(0f, -100f, 0f), barrel.position);
		Assert.Equal(new Vector3(-500f, -100f, 0f), GameObject.Find("wall_left").transform.position);

		string output = Play("drag 640 428 640 560\nframes 10\ndrag 400 428 900 428\nframes 10");
		Assert.Contains("The crate slides out of the yard", output);
		// The crate's SlidingCollisionItems must report the win as well as the puzzle status.
		Assert.True(crate.GetComponent<SlidingCollisionItems>().isWon);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_crates"));
	}

	[Fact]
	public void PiecesSnapToTheirLinkedNeighboursAndTheFrameIsWholeWhenAllAreJoined()
	{
		Enter("mech_pieces");
		Play("drag 350 550 900 550\nframes 5\ndrag 950 250 760 340\nframes 5");
		Assert.Equal("300,200", At("tray.corner").location.ToString());
		// Two separate drags must leave the corner at 300,200 and the foot at 700,400.
		Assert.Equal("700,400", At("tray.foot").location.ToString());

		Play("drag 750 450 550 450\nframes 5");
		Assert.Equal("500,300", At("tray.side").location.ToString());
		// Dragging the side must carry the foot with it, keeping the foot 100 below: 700,400
		// becomes 500,400.
		Assert.Equal("500,400", At("tray.foot").location.ToString());
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_pieces"));

		Assert.DoesNotContain("The frame is whole again", Play("drag 550 450 358 455\nframes 5\ndrag 350 450 900 450\nframes 5"));
		Assert.Equal("300,300", At("tray.side").location.ToString());
		Assert.Equal("300,400", At("tray.foot").location.ToString());
		// After both drags the side sits at 300,300 with the foot still 100 below, and its
		// connection tree must hold three pieces.
		Assert.Equal(3, ((PieceableItem)At("tray.side")).getConnectionTree().Count);

		// Joining the top at 400,200 must make the frame whole and complete the puzzle.
		string output = Play("drag 750 650 455 545\nframes 5");
		Assert.Contains("The frame is whole again", output);
		Assert.Contains("The pieces puzzle is complete", output);
		Assert.Equal("400,200", At("tray.top").location.ToString());
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_pieces"));
	}
	[Fact]
	public void DialsTurnBySnapsAndEachWorkspaceWinsOnlyWhenAllItsDialsPointRight()
	{
		Enter("mech_dials");
		string output = Play("drag 540 690 460 610\nframes 5\nclick 150 650\nframes 5\nclick 50 650\nframes 5");
		Assert.DoesNotContain("The dial lock opens", output);
		// After one drag and two clicks, dial_b must be at -180 degrees. Two more clicks bring it
		// to -90 and open the lock exactly once.
		Assert.Equal(-180f, At("lock.dial_b").getRotation(), 1);
		Assert.Single(Play("click 250 750\nframes 5\nclick 350 750\nframes 5").Split('\n'), line => line == "The dial lock opens");
		Assert.True(((DialWorkspace)At("lock")).hasWon);
		Assert.Equal(-90f, At("lock.dial_b").getRotation(), 1);

		Assert.DoesNotContain("The watch shows the right time", Play("drag 940 640 860 560\nframes 5"));
		// The watch hour hand must sit at -315 after this drag and at -270 after the next,
		// printing the right-time line once.
		Assert.Equal(-315f, At("watch.hour").getRotation(), 1);
		Assert.Single(Play("drag 840 560 760 640\nframes 5").Split('\n'), line => line == "The watch shows the right time");
		Assert.Equal(-270f, At("watch.hour").getRotation(), 1);

		// The first board drag must leave the circuit open. The next must close it and complete
		// the whole dials puzzle.
		Assert.Contains("The circuit is open", Play("drag 390 240 357 180\nframes 5"));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_dials"));
		output = Play("drag 305 180 255 195\nframes 5");
		Assert.Contains("The circuit is closed", output);
		Assert.Contains("The dials puzzle is complete", output);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_dials"));
		// A drag of one pixel must not print the current line.
		Assert.DoesNotContain("The current flows", Play("drag 250 200 251 200\nframes 5"));
		Play("click 500 200\nframes 5");
		// The second click on the same tile must open the circuit again, leaving t2 at -270.
		Assert.Contains("The circuit is open", Play("click 500 200\nframes 5"));
		Assert.Equal(-270f, At("board.t2").getRotation(), 1);

		Play("click 750 250\nframes 5\nclick 750 250\nframes 5\nclick 750 250\nframes 5\nclick 750 250\nframes 5");
		// Four clicks on one dial must leave the counter at 1, and one click on the other must
		// bring it to 3.
		Assert.Equal(1, myProfileManager.currentProfile.getVar("mech_dial_counter"));
		Play("click 900 250\nframes 5");
		Assert.Equal(3, myProfileManager.currentProfile.getVar("mech_dial_counter"));
	}
	[Fact]
	public void TrailRunsAlongLinkedPointsAndTheDrawnPathLightsSparksLampGlowAndPlaysTheDoor()
	{
		Enter("mech_trail");
		Trail trail = (Trail)At("path.trail");
		// Inactive children are searched too, so the sparks are found even before they play.
		ParticleSystem sparks = At("sparks").GetComponentsInChildren<ParticleSystem>(true)[0];
		Play("click 150 650\nframes 20\nclick 450 650\nframes 20");
		// Two clicks must move the trail along to line b, ending at 400,100.
		Assert.Same(At("path.b"), trail.currentLine);
		Assert.Equal("400,100", trail.location.ToString());
		Play("click 150 650\nframes 20");
		Assert.Same(At("path.a"), trail.currentLine);
		// Clicking back to a must leave it with no links.
		Assert.Empty(((TrailPoint)At("path.a")).connectedLinks);
		// A jump to point d must move the trail there without drawing the path.
		Assert.DoesNotContain("The path is drawn", Play("click 150 350\nframes 20"));
		Assert.Same(At("path.d"), trail.currentLine);
		Assert.Empty(((TrailPoint)At("path.a")).connectedLinks);
		Assert.False(sparks.isPlaying);
		// Before the path is drawn, the sparks must be stopped and the glow at zero alpha.
		Assert.Equal(0f, ((FadingWidget)At("glow")).alphaVal);

		// The path is drawn by clicking the linked points in order, and the 60 frames give the
		// door time to play.
		string output = Play("click 150 650\nframes 20\nclick 450 650\nframes 20\nclick 450 350\nframes 60");
		Assert.Contains("The path is drawn", output);
		Assert.Contains("The trail puzzle is complete", output);
		Assert.Contains("The door swings open", output);
		Assert.Equal("400,400", trail.location.ToString());
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_trail"));
		// Completion must start the sparks, show the lamp, raise the glow to full alpha and switch
		// the door sprite to door_2.
		Assert.True(sparks.isPlaying);
		Assert.True(GameObject.Find("lamp_prefab").activeSelf);
		Assert.Equal(1f, ((FadingWidget)At("glow")).alphaVal);
		Assert.Equal("door_2", At("door").GetComponentInChildren<UISprite>().spriteName);
	}
	[Fact]
	public void GearsOnTheirAxlesTurnWithTheMotorAndTheTrainWinsWhenEveryAxleIsFilled()
	{
		Enter("mech_geartrain");
		Assert.Contains("The gear does not mesh there", Play("drag 350 300 300 550\nframes 5"));
		Gear big = (Gear)At("gears.big");
		Gear small = (Gear)At("gears.small");
		// After the failed drop the small gear must still be on peg_2.
		Assert.Same(small, ((Peg)At("gears.peg_2")).occupant);
		Assert.DoesNotContain("The whole gear train turns", Play("drag 150 300 300 550\nframes 5"));
		Assert.Same(big, ((Peg)At("gears.peg_2")).occupant);
		// Dropping the big gear on peg_2 must take the axle and move the small gear to 300,450.
		Assert.Equal("300,450", small.location.ToString());
		float turned = big.getRotation();
		Play("frames 1");
		Assert.NotEqual(turned, big.getRotation());
		// One frame must turn the big gear by -2.5 degrees, checked to one decimal place.
		Assert.Equal(-2.5f, big.getRotation() - turned, 1);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("mech_geartrain"));

		string output = Play("drag 350 300 450 550\nframes 30");
		// Filling the last axle must print the turning line exactly once in 30 frames and mark
		// every gear and the motor as won.
		Assert.Single(output.Split('\n'), line => line == "The whole gear train turns");
		Assert.Contains("The gear train puzzle is complete", output);
		Assert.True(small.isWon && big.isWon && ((Gear)At("gears.motor")).isWon);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("mech_geartrain"));
	}
}
