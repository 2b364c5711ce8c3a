/*
 * Resolves an audio clip from the node's file attribute once, at initialization. It then plays
 * that clip as ambient sound each time it is activated.
 */
using UnityEngine;

public class Action_PlayAmbientSound : GCAction 
{
    private AudioClip soundEffect;

    public override void initialize(Scene scene, GCXmlNode node) 
    { 					
        base.initialize(scene, node);
        soundEffect = SoundsManager.requestAudioClip(node.getAttribute("file"));
    } 

    public override void activate()
    {
        base.activate();
        AmbientSound.play(soundEffect);
    }
}
