using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
	static Puzzle.Status Status(string id)
	{
		return myProfileManager.currentProfile.puzzles.getByName(id).status;
	}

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
		Assert.Equal(0, Mathf.RoundToInt(circuit.Find("tray0").localRotation.eulerAngles.y) % 360);
		Assert.Equal(Puzzle.Status.UNSTARTED, Status("pz_circuit"));
		Assert.Contains("The third tray lights up", Play(Clicks("1160 440", 1)));
		Assert.Contains("The circuit is closed", Play(Clicks("940 150", 1) + "frames 10"));
		Assert.Equal(Puzzle.Status.COMPLETED, Status("pz_circuit"));
		Game.current.gameCamera.eventReceiverMask = mask;
	}
}
