/*
 * Sends a tutorial design event and funnel step at most once per user and variable. A PlayerPrefs
 * key records that the event was sent.
 */
using UnityEngine;

public class Action_PostTutorialAnalytics : GCAction
{
    private int value;
    private string variable = string.Empty;
    
    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
        
        variable = node.getAttribute("variable");
        value= GCTools.stringToInt(node.getAttribute("value", "0"));
        
    }

    public override void activate()
    {
        base.activate();
            
        //name clashing
        if( !PlayerPrefs.HasKey( Main.UserID + "." + variable ) )
        {
            Analytics.AddDesignEvent(variable);
            Analytics.funnelStepEvent(variable, value);
            PlayerPrefs.SetInt(Main.UserID + "." + variable, 1);
        }
       
    }
}
