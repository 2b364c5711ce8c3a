/*
 * Plays a sprite sequence built from XML stage nodes. It advances one stage each time the current
 * stage's duration runs out, until stageToPlayTo is reached, or wraps to the first stage when
 * looping. Playback runs only while canPlay is set, the game is unpaused, and the widget is
 * visible and active. postInit seeds canPlay from autoplay; playToStage, startPlaying and
 * stopPlaying change it later. stageToPlayTo is saved, and the pause and unpause subscriptions
 * made in postInit are removed in cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComplexMovie : GhostGameWidget
{
	List<Stage> stages = new List<Stage>();
	int currentStage;
	
	public int stageToPlayTo;
	
	float nextStageTimer;
	
	bool bLooping;
	bool canPlay = true;
	
	public ComplexMovie() {}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		foreach (GCXmlNode stageNode in node.getChildren("stage"))
		{
			stages.Add(new Stage(stageNode));
		}
		
		if (stages.Count > 0)
			setStage(0);
		
		// Defaults to the last stage, so a playing movie runs through to the end; with no stages
		// it becomes -1.
		stageToPlayTo = stages.Count-1;
		bLooping = GCTools.stringToBool(node.getAttribute("looping"));
	}
		
	public override void postInit()
	{
		base.postInit();
		
		// Can play follows the Autoplay property if its true
		// If the ComplexMovie is not autoplay, then a mini game can turn its active state on or off 
		canPlay = autoplay;
		
		Game.current.onGamePaused += current_onGamePaused;
		Game.current.onGameUnPaused += current_onGameUnPaused;
	}		
    
	public override void cleanup()
	{
		base.cleanup();
		stages.Clear();
		stages = null;
		Game.current.onGamePaused -= current_onGamePaused;
		Game.current.onGameUnPaused -= current_onGameUnPaused;
	}
	public void setStage(int stageIndex)
	{
		if (stageIndex < 0 || stageIndex >= stages.Count)
		{
			Debug.LogError("Complex movie '" + id + "' tried to go to stage " + stageIndex + ", which doesn't exist");
			return;
		}
        
		currentStage = stageIndex;
		nextStageTimer = stages[currentStage].frameDelay;
		
		// A jump beyond the current target moves the target with it, so stageToPlayTo is never
		// below the stage being shown.
		if (stageToPlayTo < stageIndex)
			stageToPlayTo = stageIndex;

		setSprite(stages[currentStage].spriteName);

		if (stages[currentStage].script != string.Empty)
			Game.current.currentScene.playScript(stages[currentStage].script);

	}

	void nextStage()
	{
		if (stageToPlayTo > currentStage)
			setStage(currentStage+1);
		else if (bLooping)
			setStage(0);
	}

	void movieComplete()
	{
		if (bLooping)
            setStage(0);
    }

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
	    
		// Prevent cutscenes from playing active widgets
		if(! canPlay || Game.current.gameIsPaused)
			return;
	    
		if (!visible || !ActiveEnabled)
			return;
	
		// Without looping, the countdown stops once the target stage is showing, so that stage's
		// sprite stays on screen.
		if (bLooping || stageToPlayTo > currentStage)
		{
			if (GCTools.approachValue(ref nextStageTimer, 0, deltaTime))
				nextStage();
		}
	}
	
	public void playToStage(int stage)
	{
		stageToPlayTo = stage;
		canPlay = true;
	}

	protected override List<string> getSaveDataProperties()
	{
		List<string> properties = base.getSaveDataProperties();
		properties.Add("stageToPlayTo");
		return properties;
	}
	
	private class Stage
	{
		public string spriteName;
		public Point2D offset;
		public float frameDelay;
		public string script;
		public bool loop;

		public Stage(GCXmlNode node)
		{
			loop = GCTools.stringToBool(node.getAttribute("loop", "false"));
			string s = node.getAttribute("texture");
            // Keeps only the text after the last slash, so data/images/door becomes door. With no
            // slash, LastIndexOf gives -1 and the whole string is kept.
            spriteName = s.Substring(s.LastIndexOf("/") + 1);
			offset = GCTools.csvToPoint(node.getAttribute("offset"));
			frameDelay = GCTools.stringToFloat(node.getAttribute("duration"), 0);
			script = node.getAttribute("script");
		}
	}
	
	internal void cutToStage(int value) 
	{
		stageToPlayTo = value;
		setStage(value);
	}
	
	internal void incrementStage()
	{
		// Bounded by the last index, so calling this on the final stage does nothing.
		if(currentStage < stages.Count - 1)
		{
			playToStage(currentStage + 1);
		}
	}
	
	internal void startPlaying()
	{
		canPlay = true;
	}
	
	internal void stopPlaying()
	{
		canPlay = false;
	}
	
	internal bool isPlaying()
	{
		return canPlay;
	}
	
	private void current_onGameUnPaused ()
	{
		// Make this film start playing again after a pause
		resume();
	}
	
	private void current_onGamePaused ()
	{
		// Freeze this film until a resume
		pause();
	}
}
