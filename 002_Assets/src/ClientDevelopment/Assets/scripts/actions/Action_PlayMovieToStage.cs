/*
 * Drives a ComplexMovie widget found by path. A positive stage cuts to start_from_stage and plays
 * up to stage; otherwise the movie advances one stage.
 */
using UnityEngine;

public class Action_PlayMovieToStage : GCAction
{
	private string movieWidgetID;
	private int stage;
	private int startFrom;

	public override void initialize(Scene scene, GCXmlNode node)
	{
		base.initialize(scene, node);
		movieWidgetID = node.getAttribute("widget");
		stage = GCTools.stringToInt(node.getAttribute("stage"));
		startFrom = GCTools.stringToInt(node.getAttribute("start_from_stage"));
	}

	public override void activate()
	{
		base.activate();

		try
		{
			ComplexMovie movie = (ComplexMovie)scene.getWidgetByPath(movieWidgetID);
			// A stage of 0 or less selects the single-step increment branch.
			if (stage > 0)
			{
				movie.cutToStage(startFrom);
				movie.playToStage(stage);
			}
			else
			{
				movie.incrementStage();
			}
		}
		catch (System.InvalidCastException e)
		{
			// Logs the widget's id and actual type before rethrowing, so the failed cast can be
			// traced in the log.
			Debug.LogError("Couldn't cast '" + movieWidgetID+ "'  '" + scene.getWidgetByPath(movieWidgetID).id + "' to a ComplexMovie " +  scene.getWidgetByPath(movieWidgetID).GetType().ToString());
			
			throw e;
		}
	}
}
