/*
 * Requests a change to another scene using a SceneTransitionData built from XML. If a transition
 * is mid-way, or neither a transition nor a scene exists, activation sets delayFlag instead.
 * update then retries every frame until the request can be sent.
 */
using UnityEngine;

public class Action_SceneTransition : GCAction 
{
   private SceneTransitionData transData;
   private bool delayFlag = false;
   
   public override void activate()
   {
      if (Game.current.sceneTransition != null)
      {
         // Only a complete or idle transition accepts a new request; any other mode defers the
         // request to update.
         if (Game.current.sceneTransition.CurrentMode == SceneTransition.Mode.COMPLETE || Game.current.sceneTransition.CurrentMode == SceneTransition.Mode.IDLE)
         {
            scene.requestSceneChange(transData);
         }
         else
         {
            delayFlag = true; 
         }
      }
      else if (scene != null)
      {
         scene.requestSceneChange(transData);
      }
      else
      {
         delayFlag = true; 
      }
   }
   
   public override void update(float deltaTime)
   {
      if (delayFlag)
      {
         // With no transition object, a missing scene is filled from the game's current scene. The
         // request is then sent on a later frame.
         if (Game.current.sceneTransition == null)
         {
            if (scene != null)
            {
               scene.requestSceneChange(transData);
               delayFlag = false;
            }
            else
            {
               scene = Game.current.currentScene;
            }
         }
         else if (Game.current.sceneTransition.CurrentMode == SceneTransition.Mode.COMPLETE || Game.current.sceneTransition.CurrentMode == SceneTransition.Mode.IDLE)
         {
            scene.requestSceneChange(transData);
            delayFlag = false;
         }
      }
      
      base.update(deltaTime);
   }
   
   public override void initialize(Scene scene, GCXmlNode node)
   { 					
      base.initialize(scene, node);
      
      transData = new SceneTransitionData();
      
      transData.secondSceneID = node.getAttribute("scene");
      // A path form such as forest/cave becomes instance forest and scene id forest/scene_cave.
      if (transData.secondSceneID.Contains("/"))
      {
          transData.instanceID = transData.secondSceneID.Substring(0, transData.secondSceneID.LastIndexOf("/"));
          transData.secondSceneID = transData.instanceID + "/scene_" + transData.secondSceneID.Substring(transData.secondSceneID.LastIndexOf("/") + 1);
      }
      else
      {
          // Otherwise the instance comes from the instance attribute or the game's current
          // instance. For example, cave with instance forest gives forest/scene_cave, and with no
          // instance it gives scene_cave.
          transData.instanceID = node.getAttribute("instance", Game.current.CurrentInstance);
          if (!string.IsNullOrEmpty(transData.instanceID))
          {
              transData.secondSceneID = transData.instanceID + "/scene_" + transData.secondSceneID;
          }
          else
          {
              transData.secondSceneID = "scene_" + transData.secondSceneID;
          }
      }
      
      transData.fadeToBlack = GCTools.stringToBool(node.getAttribute("fade_to_black"),false);
      transData.fadeFromBlack = GCTools.stringToBool(node.getAttribute("fade_from_black"),false);
      transData.fadeOutMusic = GCTools.stringToBool(node.getAttribute("fade_out_music"),false);
      
      transData.fadeToColor = GCTools.csvRGBAToColor(node.getAttribute("transition_color","0,0,0,0"));
      // The incoming color falls back to transition_color, which in turn defaults to 0,0,0,0.
      transData.fadeFromColor = GCTools.csvRGBAToColor(node.getAttribute("transition_in_color",node.getAttribute("transition_color","0,0,0,0")));
      
      // The %current% placeholder replaces the id built above with the id of the scene this action
      // belongs to.
      if (node.getAttribute("scene") == "%current%")
      {
        transData.secondSceneID = scene.id;
      }

      transData.movieID = node.getAttribute("movie");
   }
}
