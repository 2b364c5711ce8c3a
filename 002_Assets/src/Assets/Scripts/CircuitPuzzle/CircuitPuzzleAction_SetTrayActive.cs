/*
 * Script action that shows the circuit puzzle tray given by its index attribute; the puzzle is
 * found by object name during initialize.
 */
using UnityEngine;

public class Action_SetTrayActive : GCAction {
	private int trayIndex;
	private CircuitPuzzle puzzle;
	public override void initialize (Scene scene, GCXmlNode node) {
		base.initialize (scene, node);
		
		trayIndex = GCTools.stringToInt(node.getAttribute("index"));
		puzzle = GameObject.Find("CircuitPuzzleGameObject").GetComponent<CircuitPuzzle>();
	}
	
	public override void activate () {
		base.activate ();
		puzzle.setTrayActive(trayIndex);
	}
}
