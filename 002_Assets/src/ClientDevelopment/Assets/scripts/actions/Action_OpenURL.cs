/*
 * Opens the link from the node's URL attribute via Application.OpenURL when activated. A missing
 * or empty URL makes activation do nothing beyond the base step.
 */
using UnityEngine;

class Action_OpenURL : GCAction
{
    private string link;

    public override void initialize (Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node );
        link = node.getAttribute("URL");
    }

    public override void activate()
    {
        base.activate();
        if (!string.IsNullOrEmpty(link))
        {
            Application.OpenURL(link);
        }
        
    }
}
