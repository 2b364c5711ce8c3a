/*
 * Shows or hides scene widgets found by path. The widget attribute may hold a single path or a
 * comma-separated list, and the value attribute defaults to true. Fading widgets also get their
 * alpha and fade state set to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class Action_SetWidgetVisible : GCAction 
{   
   public string widgetID;
   public bool visibilityToSet;
	
   public override void initialize (Scene scene, GCXmlNode node)
   { 					
      base.initialize(scene, node);
      
      widgetID = node.getAttribute("widget");
      visibilityToSet = GCTools.stringToBool(node.getAttribute("value"), true);
   }
   
   public override void activate()
   {
		base.activate();
		// Any comma switches to list mode; for example, door,key sets both door and key.
		if( widgetID.Contains( "," ) )
		{
			List<string> widgetsToVisible = GCTools.csvToStringList( widgetID );
			foreach( string s in widgetsToVisible )
			{
				attemptToSetVisible( s ) ;
			}
		}
		else
		{
			attemptToSetVisible(widgetID);
		}
        
   }

	/// <summary>
	/// This is the actual code for setting the visible state of the scene item.
	/// </summary>
	/// <param name="itemToVisible"></param>
	private void attemptToSetVisible(string itemToVisible) 
	{
		// A path that finds nothing is logged and skipped, so the remaining entries of a list are
		// still processed.
		if (!scene.getWidgetByPath(itemToVisible))
		{
			Debug.LogError("Couldn't find widget '" + itemToVisible + "'" );
		}
		else
		{
			scene.getWidgetByPath(itemToVisible).visible = visibilityToSet;
			// A FadingWidget is snapped to fully opaque or fully transparent at once. Its stored
			// alpha and fade flag are set to agree with the new visibility.
			if (scene.getWidgetByPath(itemToVisible) is FadingWidget)
			{
				FadingWidget tempWidget = (FadingWidget) scene.getWidgetByPath(itemToVisible);
				if (visibilityToSet)
				{
					tempWidget.setAlpha(1.0f);
					tempWidget.alphaVal = 1.0f;
					tempWidget.fadeFlag = true;
				}
				else
				{
					tempWidget.setAlpha(0.0f);
					tempWidget.alphaVal = 0.0f;
					tempWidget.fadeFlag = false;
				}
			}
		}
	}
}
