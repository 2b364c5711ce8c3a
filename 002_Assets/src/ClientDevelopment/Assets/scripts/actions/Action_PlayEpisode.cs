/*
 * Starts the flow for playing the episode named in XML. On activation it checks that the id is a
 * known episode. If the current profile may play it, the episode confirmation window opens with
 * the episode, scene and script ids. Otherwise the collections window opens on the episode's
 * exhibit. An unknown episode, or a blocked one with no exhibit, leads to nothing further.
 */
using UnityEngine;

class Action_PlayEpisode : GCAction
{
    private string SceneID = string.Empty;
    private string EpisodeID = string.Empty;
    private string ScriptID = string.Empty;
    
    public override void initialize (Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);

        SceneID = node.getAttribute("scene");
        EpisodeID = node.getAttribute("episode");
        // The script attribute is optional and falls back to an empty string; scene and episode
        // are read without defaults.
        ScriptID = node.getAttribute("script", string.Empty);
    }

    public override void activate()
    {
        base.activate();

        if (EpisodeManager.IsEpisode(EpisodeID))
        {
            if (myProfileManager.currentProfile.CanPlayEpisode(EpisodeID))
            {
                var confirmWindow = (Gui_EpisodeConfirmationWindow)GuiManager.current.getGui("ep_confirm");
                confirmWindow.Open(EpisodeID, SceneID, ScriptID);
                return;
            }
            else
            {
                var exhibitID = EpisodeManager.GetEpisodeData(EpisodeID).ExhibitID;
                // Without an exhibit id there is no collection to open, so activation ends
                // silently.
                if( !string.IsNullOrEmpty(exhibitID))
                {
                    var upSellWindow = (Gui_Collections)GuiManager.current.getGui("collections_window");
                    upSellWindow.OpenToCollection(exhibitID);
                    return;
                }

            }
           
        }
    }
}
