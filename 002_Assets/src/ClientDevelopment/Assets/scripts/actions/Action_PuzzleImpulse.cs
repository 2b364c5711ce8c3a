/*
 * Reads a puzzle id and a message from XML at initialization. Activation has an empty body, so
 * triggering it does nothing.
 */
using UnityEngine;

public class Action_PuzzleImpulse : GCAction
{
    private Puzzle puzzle;
    private string puzzleID = string.Empty;
    private string message = string.Empty;

    public override void activate()
    {
    }

    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
        puzzleID = node.getAttribute("puzzle_id");
        message = node.getAttribute("message");
    }
}
