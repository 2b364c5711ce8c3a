/*
 * Clickable scene widgets built from XML that activate when pressed and then released inside their
 * bounds. Target re-checks its conditionals every update and hides itself when they fail, when it
 * is inactive, or while a conversation runs; any drag cancels a pending press. Target_Emphasized
 * adds a particle prefab that emits only while the target is active and valid. Target_NavArrow
 * drives NGUI color and scale tweens on press and hover. Subclasses override onPress and onRelease
 * rather than the mouse handlers, so isPressed stays consistent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Target : Activator
{
	/// <summary>
	/// Localization key shown before the tooltip text; the value "none" drops the prefix.
	/// </summary>
	string tooltipPrefix;
	protected bool isPressed;
	protected ConditionalSet conditionals = new ConditionalSet ();
	/// <summary>
	/// Result of the last conditionals check; it gates the tooltip, visibility and the emitter.
	/// </summary>
	protected bool valid = true;

	public override void initFromXmlNode(GCXmlNode node)
	{
		isClickable = true;
		base.initFromXmlNode(node);
		tooltipPrefix = node.getAttribute("tooltip_prefix", "ui_tooltip_go");
		cursorID = node.getAttribute("cursor");
		ignoreMouseWhenInvisible = false;
		conditionals.init(node);

		// Without a texture attribute the target is fully transparent but still clickable, working
		// as an invisible hotspot.
		if (string.IsNullOrEmpty(node.getAttribute("texture")))
		{
			setAlpha(0f);
		} else {
			setAlpha(1f);
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate (deltaTime);

		// Visibility starts from ActiveEnabled and is then forced off during a conversation or
		// when conditions fail; enabled keeps the ActiveEnabled value in those cases.
		valid = conditionals.check ();
		debugClickbox = valid;
		bool activeStatus = ActiveEnabled;
		visible = activeStatus;
		enabled = activeStatus;

		// hide buttons when conversation is running!
		if (visible && Service.get<Service_Conversation>().IsConversationActive)
		{
			visible = false;
		}

		if (!valid)
		{
			visible = false;
		}
	}

	public override bool mouseDown(Point2D mouseLoc)
	{
		// onPress runs only when the base accepts the press, because && short-circuits.
		return base.mouseDown(mouseLoc) && onPress(mouseLoc);
	}

	public virtual bool onPress(Point2D mouseLoc)
	{
		isPressed = true;
		return true;
	}

	public override void mouseUp(Point2D mouseLoc)
	{
		onRelease(mouseLoc);
	}

	/// <summary>
	/// Activation needs an earlier press not cancelled by a drag and a release still inside bounds;
	/// the tooltip is hidden before activate().
	/// </summary>
	public virtual void onRelease(Point2D mouseLoc)
	{	
		if (isPressed)
		{
			isPressed = false;
			if (isPointWithinBounds(mouseLoc))
			{
				Game.current.ShowToolTip(false);
				activate();
			}
		}
	}

	public override void mouseDrag(Vector2 delta) 
	{
		base.mouseDrag (delta);
		isPressed = false;
	}

	/// <summary>
	/// Example: the default prefix "ui_tooltip_go" with tooltip "door" gives the localized prefix,
	/// a space, then the localized "door".
	/// </summary>
	public override string getToolTip(Point2D mouseLocation)
	{
		if (valid && !string.IsNullOrEmpty(tooltip) && isPointWithinBounds(mouseLocation))
		{
			string tooltipStr = string.Empty;
			if (tooltipPrefix == "none")
			{
				tooltipStr = Localization.Localize(tooltip);
			} else {
				tooltipStr = Localization.Localize(tooltipPrefix) + " " + Localization.Localize(tooltip);
			}
			return tooltipStr;
		}

		return string.Empty;
	}

	/// <summary>
	/// Alpha is not saved, so it always comes from the texture check in initFromXmlNode.
	/// </summary>
	protected override List<string> getSaveDataProperties()
	{
		List<string> props = base.getSaveDataProperties();
		if (props.Contains("alpha"))
			props.Remove("alpha");
		return props;
	}
}

public class Target_Emphasized : Target
{
	ParticleEmitter emitter = null;
	GameObject particleObject = null;

	public override void init(Widget parent)
	{
		base.init(parent);
	}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);

		GameObject pre;
		// The prefab attribute picks the particle prefab and defaults to the emphasised particle
		// in the asset bundle; a failed load only logs a warning.
		if (!string.IsNullOrEmpty (node.getAttribute ("prefab"))) {
			pre = myBundleManager.loadPrefabFromAssetBundle( node.getAttribute ("prefab"));
		} else {
			pre = myBundleManager.loadPrefabFromAssetBundle ( "particles/Emphasised_Particle");
		}

		if (pre != null)
		{
			particleObject = NGUITools.AddChild (gameObject, pre);
		} else {
			Debug.LogWarning("(Target_Emphasized) WARNING: The Prefab You wish to instantiate  \"" + node.getAttribute ("prefab") + "\" doesn't exist!  Please check your spelling and Prefab name.");

		}
		conditionals.init(node);
	}

	/// <summary>
	/// The particle sits at z -10 and is scaled to the widget size with y flipped. Its layer
	/// depends on whether the target is inside a SubScene.
	/// </summary>
	public override void postInit()
	{
		base.postInit();
		if (particleObject != null)
		{
			particleObject.transform.localPosition = new Vector3(0, 0, -10);
			particleObject.transform.localScale = new Vector3(size.x, -size.y, 1);


			// if this button is in a subscene, reassign the layer to be the SubsceneParticle layer
			SubScene subscene = NGUITools.FindInParents<SubScene>(gameObject);
			if (subscene != null)
			{
				NGUITools.SetLayer(particleObject, LayerMask.NameToLayer("SubsceneParticles"));
			}
			else
			{
				NGUITools.SetLayer (particleObject, LayerMask.NameToLayer ("Particles"));
			}
			emitter = particleObject.GetComponent<ParticleEmitter>();
		}
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate (deltaTime);

		if (emitter != null)
		{
			// Emission follows the same active and valid state that controls visibility.
			emitter.emit = ActiveEnabled && valid;

		}
	}
}

public class Target_NavArrow : Target
{
	private UIButtonColor mColorComponent;
	private UIButtonScale mScaleComponent;
	
	public override void postInit()
	{
		base.postInit();
		if (graphic != null)
		{
			mColorComponent = gameObject.AddComponent<UIButtonColor>();
			mColorComponent.tweenTarget = graphic.gameObject;
			mColorComponent.hover = Color.white;

			mScaleComponent = gameObject.AddComponent<UIButtonScale>();
			mScaleComponent.tweenTarget = graphic.transform;
		}
		
	}

	public override void initAtlas(GCXmlNode node)
	{
		// Ignores the XML and always uses the gameplay GUI's atlas.
		spriteAtlas = GuiManager.current.gameplayGui.Atlas;
	}

	/// <summary>
	/// Always returns true; the tweens run only when graphic exists, because postInit adds their
	/// components only then.
	/// </summary>
	public override bool onPress(Point2D mouseLoc)
	{
		base.onPress(mouseLoc);
		
		if (graphic != null)
		{
			mColorComponent.OnPress(true);
			mScaleComponent.SendMessage("OnPress", true);
		}
		
		return true;
	}

	public override void onRelease(Point2D mouseLoc)
	{
		// Tweens are reset and focus is cleared before base.onRelease, because the base clears
		// isPressed.
		if (isPressed && graphic != null)
		{
			mColorComponent.OnPress(false);
			mScaleComponent.SendMessage("OnPress", false);
			parent.setFocusWidget(null);
		}
		base.onRelease(mouseLoc);
	}

	/// <summary>
	/// While pressed, hover state is left alone and true is returned; otherwise the tweens follow
	/// isOver and isOver is returned.
	/// </summary>
	public override bool mouseHover(bool isOver)
	{
		if (!isPressed)
		{
			if (isOver)
			{
				if (graphic != null)
				{
					mColorComponent.OnHover(true);
					mScaleComponent.SendMessage("OnHover", true);
				}
				return true;
			}
			if (graphic != null)
			{
				mColorComponent.OnHover(false);
				mScaleComponent.SendMessage("OnHover", false);
			}
			return false;
		}
		return true;
	}
}
