/*
 * Stops the ambient sound named by the file attribute on activation. Unlike the play action, it
 * passes the raw name rather than a loaded clip.
 */
using UnityEngine;


public class Action_StopAmbientSound : GCAction 
{
    private string soundEffect;

    public override void initialize(Scene scene, GCXmlNode node) 
    { 					
        base.initialize(scene, node);
        soundEffect = node.getAttribute("file");
    } 

    public override void activate()
    {
        base.activate();

        AmbientSound.stop(soundEffect);
    }
}
