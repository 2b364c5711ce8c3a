/*
 * Fires when a scene transition targets the scene id in its scene attribute; it ignores
 * transitions to other scenes.
 */
using UnityEngine;



public class Activator_SceneTransition : Activator
{
		private string sceneToWatchFor;
	
		public override void initFromXmlNode(GCXmlNode node)
		{
			
			base.initFromXmlNode(node);
			
			sceneToWatchFor = node.getAttribute("scene");
		}
	
		public override void sceneTransition(string newSceneID)
		{
			base.sceneTransition(newSceneID);
			if (newSceneID == sceneToWatchFor)
			{
				activate();
			}
		}
}
