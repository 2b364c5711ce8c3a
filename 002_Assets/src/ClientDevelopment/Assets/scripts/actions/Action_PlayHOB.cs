/*
 * On activation, looks up the puzzle named in XML on the current profile. It opens the ranked or
 * unranked confirmation window depending on the puzzle's RankedPuzzle flag, passing the puzzle,
 * scene and script ids.
 */
using UnityEngine;

class Action_PlayHOB : GCAction
{
    private string SceneID = string.Empty;
    private string PuzzleID = string.Empty;
    private string ScriptID = string.Empty;

    public override void initialize (Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);

        SceneID = node.getAttribute("scene");
        PuzzleID = node.getAttribute("puzzle");
        ScriptID = node.getAttribute("script", string.Empty);
    }

    public override void activate()
    {
        base.activate();

        // The lookup runs at activation rather than initialization, so it sees the profile that is
        // current at that moment.
        Puzzle puzzle = myProfileManager.currentProfile.puzzles.getByName(PuzzleID);
        if (puzzle.RankedPuzzle)
        {
            var confirmWindow = (Gui_HobRankedConfirmationWindow)GuiManager.current.getGui("hob_ranked_confirm");
            confirmWindow.Open(PuzzleID, SceneID, ScriptID);
        }
        else
        {
            var confirmWindow = (Gui_HobUnrankedConfirmationWindow)GuiManager.current.getGui("hob_unranked_confirm");
            confirmWindow.Open(PuzzleID, SceneID, ScriptID);
        }
        
    }
}
