/*
 * Loads an audio clip from the file attribute at initialization. On activation it plays the clip
 * through the sound service as an effect, looping when the loop attribute is true (default false).
 */
using UnityEngine;

public class Action_PlaySound : GCAction 
{
   private AudioClip soundEffect;
   private bool loop;
   
   public override void initialize(Scene scene, GCXmlNode node) 
   { 					
      base.initialize(scene, node);
         
      soundEffect = SoundsManager.requestAudioClip(node.getAttribute("file"));
      loop = GCTools.stringToBool(node.getAttribute("loop", "false"));
   } 
		
   public override void activate()
   {
      base.activate();
      
      Service_Sound.play(soundEffect,SoundType.EFFECT,loop);
   }
   
}
