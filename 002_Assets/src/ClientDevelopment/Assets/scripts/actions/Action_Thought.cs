/*
 * Shows a thought through the game, using text, portrait, portrait side, follow-up script,
 * location and speaker read from XML.
 */
using UnityEngine;

public class Action_Thought : GCAction
{
    private string text;
    private string script;
    private string portrait;
    private Alignment portraitSide;
    private Point2D location;
    private string speaker;

    public override void activate()
    {
        Game.current.thought(text,portrait,portraitSide,script,location,speaker);
    }

    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
        text = node.getAttribute("text");
        // portrait_side defaults to left and location defaults to 0,0.
        portraitSide = GCTools.stringToAlignment(node.getAttribute("portrait_side"), Alignment.LEFT);
        script = node.getAttribute("script");

        location = GCTools.csvToPoint(node.getAttribute("location", "0,0"));

        speaker = node.getAttribute("speaker", string.Empty);

        string portraitImage = node.getAttribute( "portrait_image" );
        if(!string.IsNullOrEmpty(portraitImage))
        {
            // Only the file name after the last slash is kept. When no speaker was given, the
            // speaker is that name minus its last underscore part. For example, chars/guide_smile
            // gives portrait guide_smile and speaker guide.
            portrait = portraitImage.Substring( portraitImage.LastIndexOf("/")+1 );
            if( string.IsNullOrEmpty(speaker) )
            {
                string temp = portrait;
                if( temp.Contains( "_" ) )
                    temp = temp.Substring( 0, temp.LastIndexOf( "_" ));

                speaker = temp;
            }
        }
    }
}
