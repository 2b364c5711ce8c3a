/*
 * A toggle-button minigame: pressing one button flips its own pressed state and the state of every
 * button linked to it. The puzzle is won once every LinkedButton that shares the same parent
 * matches its configured winning state. Link names come from XML in initFromXmlNode and are
 * resolved to sibling widgets in postInit, so they can only name children of the same parent. Once
 * the puzzle is solved, every sibling button is marked won, which blocks further presses, and the
 * victory script runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LinkedButton : GhostGameWidget
{	
	public bool isWon = false;
	
	/// <summary>
	/// Filled in postInit from linkNames; a name that does not resolve to a LinkedButton sibling is
	/// dropped without notice.
	/// </summary>
	private List<LinkedButton> links = new List<LinkedButton>();
	private List<string> linkNames = new List<string>();
	
	private bool winningState = true;
	private string victoryScript;
	
	private Texture2D up;
	private Texture2D down;
	
	private string pressedSound;
	private string overSound;
	
	protected bool mouseState = false;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		this.isClickable = true;
		base.initFromXmlNode(node);
		
		foreach (GCXmlNode nodes in node.getChildren())
		{
			if (nodes.name == "link")
			{
				this.linkNames.Add(nodes.text);
			}
		}
		
		winningState = GCTools.stringToBool(node.getAttribute("winning_state", "true"));
		victoryScript = node.getAttribute("victory_script", String.Empty);
		
		// The up texture is whatever the graphic holds after base initialisation, so it must be
		// read after base.initFromXmlNode.
		this.up = (Texture2D)this.graphic.mainTexture;
		this.down = (Texture2D)TextureManager.loadTexture("data/images/" + node.getAttribute("texture_down"));
		
		pressedSound = node.getAttribute("pressed_sound", String.Empty);
		mouseState = GCTools.stringToBool(node.getAttribute("initial_state", "false"));
	}

	public override void postInit()
	{
		base.postInit();
		
		foreach(string name in linkNames)
		{
			LinkedButton child = this.parent.getChild(name) as LinkedButton;
			if (child != null)
			{
				links.Add(child);
				child = null;
			}
		}
		
		// Applies the initial_state attribute so the shown texture matches mouseState from the
		// start.
		SetPressed(mouseState);
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
	}
	
	public override bool mouseDown(Point2D mouseLoc)
	{
		// After a win, presses are ignored and return false, so the click is not consumed.
		if(!isWon)
		{
			Toggle();
			foreach (LinkedButton link in links)
	        {
	            link.Toggle();
	        }
	       	
	        // The check runs only after this button and all of its links have flipped, so it sees
	        // the finished result of the press.
	        checkWin();
			
			Service_Sound.play(pressedSound, SoundType.EFFECT);
			return true;
		}
       	return false;
	}
	
	// The function called onMouseDown that handles the state change of your texture
	public void Toggle()
    {
		SetPressed(!mouseState);
	}
	
	public void SetPressed(bool newstate)
    {
		mouseState = newstate;
		
		if (newstate)
		{
			this.setTexture(down);
		}
		else
		{
			this.setTexture(up);
		}
	}
	
	public bool checkIsCorrect()
	{
		return mouseState == winningState;
	}
	
	//check to see if all LinkedButtons in the minigame are in their winning state
	protected void checkWin()
    {
 		foreach (Widget child in this.parent.getChildren())
        {
        	if (child is LinkedButton) {
            	if(!((LinkedButton)child).checkIsCorrect())
            		return;
            }
        }
		foreach (Widget child in this.parent.getChildren())
        {
        	if (child is LinkedButton) {
            	((LinkedButton)child).isWon = true;
            }
        }
        Service.get<Service_Scripting>().runScript(victoryScript);
	}
}
