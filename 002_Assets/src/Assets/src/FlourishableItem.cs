/*
 * Hidden-object item that switches to a "found" graphic and animates away when found.
 * initFromXmlNode chooses the found image, and setupFoundTexture resolves it to an atlas sprite or
 * a loaded texture. flourish applies that graphic, reports the find to the current scene and
 * shrinks the item to zero scale. An item inside a SubScene is first moved into the main scene at
 * the same screen position. The tween fields let cancelMovement stop anything that flourish, sweep
 * or showWhereIAm started.
 */
using UnityEngine;


public class FlourishableItem : GhostGameWidget
{
	public string				foundSpriteID						= string.Empty;
	public Texture2D			foundTexture;
	TweenScale scaleTween;
	TweenPosition posTween;
	TweenAlpha alphaTween;
	
	public FlourishableItem()
		:base()
	{}

	
	// TWEEN EVENTS
	public virtual void flourishComplete ( UITweener tween )
	{}
	
	public virtual void sweepComplete ( UITweener tween )
	{}
	//===

	public override void initFromXmlNode ( GCXmlNode node )
	{
		base.initFromXmlNode( node );
		if ( !string.IsNullOrEmpty( node.getAttribute( "texture_found" ) ) )
		{
			setupFoundTexture( node.getAttribute( "texture_found" ) );
		}
		else if ( !string.IsNullOrEmpty( TextureID ) )
		{
			// Without a texture_found attribute, the found image is the normal texture ID plus
			// "_full", so "key" becomes "key_full".
			setupFoundTexture(TextureID + "_full");
		}
	}

	public void setupFoundTexture( string file )
	{
		foundSpriteID = GCTools.getSpriteNameFromTextureName( file );
		// The atlas sprite takes precedence. The texture path is tried only when the atlas lacks
		// the sprite and the widget draws a texture, and at most one of the two found fields is
		// left set.
		if ( spriteAtlas != null && !string.IsNullOrEmpty( foundSpriteID ) && spriteAtlas.GetSprite( foundSpriteID ) != null )
		{
			foundTexture = null;
		}
		else if ( hasTexture )
		{ 
			foundTexture = TextureManager.loadTexture( "data/images/" + file );
			foundSpriteID = string.Empty;
		}
		else
		{
			foundTexture = null;
			foundSpriteID = string.Empty;
		} 
	}

	protected void cancelMovement()
	{
		if ( posTween != null )
		{
			posTween.enabled = false;
		}

		if ( alphaTween != null )
		{
			alphaTween.enabled = false;
		}

		if ( scaleTween != null )
		{
			scaleTween.enabled = false;
		}
	}
	
	public virtual void flourish( float time )
	{
		// Needed for the minigame to do the FX properly
		if ( parent is SubScene )
		{
			// Get the panel component for NGUI
			UIPanel panel = NGUITools.FindInParents<UIPanel>( gameObject );
			
			// Gives the item its own NGUI panel, sorted the same way as the panel it was under.
			UIPanel flourishPanel = gameObject.AddComponent<UIPanel>();
			
			// Use the parent's panel's sorting order
			flourishPanel.sortByDepth = panel.sortByDepth;
			
			gameObject.transform.MoveToLayer( LayerMask.NameToLayer( "LayeringCam" ) );
			
			NGUITools.MarkParentAsChanged( gameObject );

			SubScene sub=parent as SubScene;
			parent.removeChild(this);
			Game.current.currentScene.addChild(this);	// Flourish animation needs to be in the main scene.

			// Converts the position from SubScene local to screen, then to world through the game
			// camera, then to main-scene local, so the item stays where it appeared. y is negated
			// because location uses the opposite vertical sign from the transform.
			Vector3 wldpos=sub.LocalToScreen(transform.localPosition);
			wldpos=Game.current.gameCamera.cachedCamera.ScreenToWorldPoint(wldpos);
			wldpos=scene.transform.InverseTransformPoint(wldpos);
			location.x=wldpos.x;
			location.y=-wldpos.y;

			depth=-10;
		}

		if ( foundTexture != null && hasTexture )
		{
			setTexture( foundTexture );
		}
		else if ( !string.IsNullOrEmpty( foundSpriteID ) && hasSprite )
		{
			setSprite( foundSpriteID );
		}
		
		Game.current.currentScene.itemFound( this );
		scaleTween = TweenScale.Begin( gameObject, time, Vector3.zero );
		scaleTween.onFinished += flourishComplete;
	}

	public void sweep( Vector3 target, float time )
	{
		posTween = TweenPosition.Begin( gameObject, time, target );
		posTween.onFinished += sweepComplete;
	}

	internal void showWhereIAm()
	{
		setAlpha(1f);
		// Starts from full alpha and ping-pongs toward 0.25 every half second until cancelMovement
		// disables it.
		alphaTween = TweenAlpha.Begin(graphic.gameObject, 0.5f, 0.25f);
		alphaTween.style = UITweener.Style.PingPong;
	}

	protected void playFoundSound()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_item_found"), SoundType.EFFECT);
	}

}
