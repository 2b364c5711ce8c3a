/*
 * Stops the sound with the configured id through the sound service whenever it is activated.
 */
using UnityEngine;

public class Action_StopSound : GCAction 
{   
   private string soundID;
   
   public override void initialize(Scene scene, GCXmlNode node)
   { 					
      base.initialize(scene, node);
      
      soundID = node.getAttribute("sound");
   }
   
   public override void activate()
   {
      base.activate();
        Service_Sound.stop(soundID);
   }   
}
