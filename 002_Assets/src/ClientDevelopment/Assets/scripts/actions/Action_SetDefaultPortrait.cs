/*
 * Writes the portrait name from XML into the current profile's default portrait each time it is
 * activated.
 */
using UnityEngine;

public class Action_SetDefaultPortrait : GCAction
{
    private string portraitName;

    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);

        portraitName = node.getAttribute("portrait");
    }

    public override void activate()
    {
        base.activate();
        myProfileManager.currentProfile.Default_portrait = portraitName;
    }

}
