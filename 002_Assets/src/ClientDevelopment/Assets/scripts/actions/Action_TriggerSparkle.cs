/*
 * On activation, casts the scene child named by widget to Sparkle and triggers it. A child of
 * another type throws an InvalidCastException.
 */
using UnityEngine;

public class Action_TriggerSparkle : GCAction
{
    private string widgetID;
    
    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
        widgetID = node.getAttribute("widget");

    }

    public override void activate()
    {
        base.activate();
        ((Sparkle)scene.getChild(widgetID)).trigger();
    }
}
