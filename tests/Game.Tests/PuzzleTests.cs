/*
 * Solves each episode_0 puzzle scene through scripted clicks, drags and messages. Each test checks
 * that the puzzle's status in the current profile stays UNSTARTED until the winning move and
 * becomes COMPLETED after it. Several tests also show that moves made after completion leave the
 * board solved. Tests that read the camera's event receiver mask before Visit write it back at the
 * end.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
	static Puzzle.Status Status(string id)
	{
		return myProfileManager.currentProfile.puzzles.getByName(id).status;
	}

	/// <summary>
	/// Builds one click line per time, each followed by 20 frames, and times 0 yields an empty
	/// script. For example, Clicks("340 150", 2) gives two click lines, each with frames 20.
	/// </summary>
	static string Clicks(string at, int times)
	{
		string commands = string.Empty;
		for (int i = 0; i < times; i++)
		{
			commands += "click " + at + "\nframes 20\n";
		}
		return commands;
	}

	[Fact]
	public void TheCircuitTurnsItsTraysAndClosesOnceEveryLitTrayIsStraight()
	{
		LayerMask mask = Game.current.gameCamera.eventReceiverMask;
		Visit("episode_0/pz_circuit");
		Transform circuit = GameObject.Find("CircuitPuzzleGameObject").transform;
		Play(Clicks("340 150", 3) + Clicks("640 150", 2) + Clicks("940 150", 1));
		// Three clicks leave the first tray's y rotation at a multiple of 360 degrees, yet the
		// puzzle waits until the third tray is lit.
		Assert.Equal(0, Mathf.RoundToInt(circuit.Find("tray0").localRotation.eulerAngles.y) % 360);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_circuit"));
		Assert.Contains("The third tray lights up", Play(Clicks("1160 440", 1)));
		Assert.Contains("The circuit is closed", Play(Clicks("940 150", 1) + "frames 10"));
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_circuit"));
		Game.current.gameCamera.eventReceiverMask = mask;
	}

	[Fact]
	public void TheRatFollowsTheArrowsItsSwitchOpensTheGateAndTheCheeseEndsTheMaze()
	{
		LayerMask mask = Game.current.gameCamera.eventReceiverMask;
		Visit("episode_0/pz_ratmaze");
		RatMazeRat rat = GameObject.Find("ratmaze_prefab/rat").GetComponent<RatMazeRat>();
		// The rat starts moving on an UpArrowClicked message, and the click at 300 400 then sends
		// it to the gate, where its right arrow is hidden.
		Play("send ratmaze_prefab/rat UpArrowClicked\nframes 30\nclick 300 400\nframes 40");
		Assert.Equal("gate", rat.TargetControlPoint.name);
		Assert.False(rat.RightArrowButton.gameObject.activeSelf);
		Play("tap ratmaze_prefab/rat/up\nframes 40\ntap ratmaze_prefab/rat/down\nframes 40");
		Assert.True(rat.TargetControlPoint.IsGateOpen);
		Assert.Equal("switch_on", GameObject.Find("ratmaze_prefab/lever/switch").GetComponent<UISprite>().spriteName);
		Assert.Contains("The rat reaches the cheese", Play("tap ratmaze_prefab/rat/right\nframes 40"));
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_ratmaze"));
		Assert.False(rat.LeftArrowButton.gameObject.activeSelf);
		Game.current.gameCamera.eventReceiverMask = mask;
	}

	[Fact]
	public void TheJewelryBoxTurnsEachLockWithItsNeighbourAndOpensWhenAllAreUnlocked()
	{
		Visit("episode_0/pz_jewelry");
		int[] at = new int[3];
		for (int i = 0; i < 3; i++)
		{
			at[i] = GameObject.Find("lock_" + "abc"[i]).GetComponent<JewelryBoxLock>().index;
		}
		Assert.NotEqual(new[] { 0, 0, 0 }, at);
		int turns = 0;
		// The loop reads turns as three base-4 digits, giving the click counts for locks a, b and
		// c as turns/16, turns/4 % 4 and turns % 4. Each click turns its own lock and one
		// neighbour, so lock a moves with a and c, b with a and b, and c with b and c. The loop
		// stops at the first count that brings all three to 0 mod 4: for indices 1, 3, 2 it stops
		// at 18, meaning one click on a, none on b and two on c.
		while ((at[0] + turns / 16 + turns % 4) % 4 != 0 || (at[1] + turns / 16 + turns / 4 % 4) % 4 != 0 || (at[2] + turns / 4 % 4 + turns % 4) % 4 != 0)
		{
			turns++;
		}
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_jewelry"));
		string output = Play(Clicks("275 425", turns / 16) + Clicks("625 425", turns / 4 % 4) + Clicks("975 425", turns % 4) + "frames 10");
		Assert.Contains("The jewelry box springs open", output);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_jewelry"));
		// A click after the box opens leaves lock_a at 0.
		Play(Clicks("275 425", 1));
		Assert.Equal(0, GameObject.Find("lock_a").GetComponent<JewelryBoxLock>().index);
	}

	[Fact]
	public void TheQuadRoomsSwitchesTurnTheirLinksItsResetSpeaksAndItsArrowsTurnTheRotorsStraight()
	{
		Visit("episode_0/pz_quad");
		Assert.Contains("The dials spring back", Play(Clicks("575 325", 1)));
		// Switches b and a alone do not finish the puzzle; switch c at 575 625 completes it.
		Assert.DoesNotContain("All the switches are down", Play(Clicks("375 625", 1) + Clicks("175 625", 1)));
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_quad"));
		Assert.Contains("All the switches are down", Play(Clicks("575 625", 1) + "frames 10"));
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_quad"));
		Play(Clicks("375 625", 1));
		Assert.True(GameObject.Find("switch_b").GetComponent<LinkedButton>().checkIsCorrect());
		// Reads each rotor's quarter turns from its y angle and converts them to clicks still
		// needed: 90 degrees gives 1, so 3 clicks. When both rotors already sit at 0, four clicks
		// turn the first rotor a full circle so the line-up check still runs, and the message must
		// appear exactly once.
		int a = (4 - Mathf.RoundToInt(GameObject.Find("rotor_a").transform.localEulerAngles.y / 90f)) % 4;
		int b = (4 - Mathf.RoundToInt(GameObject.Find("rotor_b").transform.localEulerAngles.y / 90f)) % 4;
		string output = Play(Clicks("875 625", a == 0 && b == 0 ? 4 : a) + Clicks("1075 625", b) + "frames 30");
		Assert.Single(output.Split('\n'), line => line == "The rotors line up");
	}

	[Fact]
	public void TheGemsSwapOnlyBetweenLinkedSlotsAndTheTrayClosesWhenEachGemSitsInItsOwn()
	{
		Visit("episode_0/pz_gems");
		Gem ruby = GameObject.Find("ruby").GetComponent<Gem>();
		// Selecting the ruby and then the slot at 900 500 swaps them, leaving a single glow
		// object. The slot at 600 500 is linked, so the next click moves the ruby on to slot_2.
		Play(Clicks("300 500", 1) + Clicks("900 500", 1));
		Assert.Equal("slot_3", ruby.CurrentSlot.id);
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "GemGlow(Clone)");
		Play(Clicks("600 500", 1));
		Assert.Equal("slot_2", ruby.CurrentSlot.id);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_gems"));
		string output = Play(Clicks("900 500", 1) + Clicks("300 500", 1) + Clicks("600 500", 1) + "frames 10");
		Assert.Equal("slot_1", ruby.CurrentSlot.id);
		Assert.Contains("Every gem sits in its own setting", output);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_gems"));
	}

	[Fact]
	public void TheVaultOpensOnceEachQuadShowsItsOwnSign()
	{
		LayerMask mask = Game.current.gameCamera.eventReceiverMask;
		Visit("episode_0/pz_vault");
		// Sets a sign on two quads; quad0 shows sun, yet the vault stays shut until quad0 gets the
		// sign at 440 250.
		Play(Clicks("440 400", 1) + Clicks("340 250", 1) + Clicks("840 400", 1) + Clicks("940 250", 1));
		Assert.Equal("sun", GameObject.Find("quad0/selection").GetComponent<UISprite>().spriteName);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_vault"));
		Assert.Contains("The vault door swings open", Play(Clicks("440 400", 1) + Clicks("440 250", 1) + "frames 10"));
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_vault"));
		Play(Clicks("440 400", 1) + Clicks("340 250", 1));
		Assert.Equal("moon", GameObject.Find("quad0/selection").GetComponent<UISprite>().spriteName);
		Game.current.gameCamera.eventReceiverMask = mask;
	}

	[Fact]
	public void OnCheckTheWireSlipsOffWrongPostsAndJoinsWhenBothEndsSitOnTheirOwn()
	{
		Visit("episode_0/pz_wires");
		Assert.DoesNotContain("The wire slips", Play("drag 250 300 250 550\nframes 10\ndrag 850 300 550 550\nframes 10"));
		// Ends on the wrong posts are judged only when the check button at 1175 100 is clicked,
		// which drops them off and leaves post_1 empty.
		Assert.Contains("The wire slips off its posts", Play("click 1175 100\nframes 10"));
		Assert.Null(((Peg)Game.current.currentScene.getWidgetByPath("workspace.post_1")).occupant);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_wires"));
		Assert.DoesNotContain("The wire runs", Play("drag 250 300 250 550\nframes 10\ndrag 850 300 850 550\nframes 20"));
		Assert.Contains("The wire runs from post to post", Play("click 1175 100\nframes 20"));
		Assert.Equal("end_b", ((Peg)Game.current.currentScene.getWidgetByPath("workspace.post_3")).occupant.id);
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_wires"));
	}
}
