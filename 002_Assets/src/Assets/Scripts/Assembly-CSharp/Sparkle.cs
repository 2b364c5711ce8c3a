using System;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// A widget drawn with a blank texture. Its visible part is the TargetSparkle particle prefab
/// parented beneath it.
/// </summary>
public class Sparkle : GhostGameWidget
{	
	#region Unity Properties
	private GameObject particleObject = null;
	private ParticleRenderer particleRenderer = null;
	private ParticleEmitter myParticleEmitter = null;
	#endregion
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		// Initialize our widget
		base.initFromXmlNode(node);

		// We need to init to the center
		alignment = Alignment.CENTER;

		// Create our sparkle particles from the prefab
		particleObject = (GameObject)GameObject.Instantiate((UnityEngine.Object)myBundleManager.loadPrefabFromAssetBundle("TargetSparkle"));
		
		// Use a blank texture for the widget itself
		setTexture(TextureManager.loadTexture("blank"));

		if (particleObject != null)
		{
			// Set it's parent
			particleObject.transform.parent = transform;
			particleObject.transform.position = transform.position;

			// Save us the particle renderer data
			particleRenderer = particleObject.GetComponent<ParticleRenderer>();

			// Save our particle emitter data
			myParticleEmitter = ((ParticleEmitter)particleObject.GetComponent("EllipsoidParticleEmitter"));

			// Save our proper alpha data
			if (particleRenderer != null)
			{
				// The starting alpha is taken from the particle material's tint, so localUpdate
				// sees no difference until alpha changes.
				alpha = particleRenderer.sharedMaterial.GetColor("_TintColor").a;
			}
		}
	}
	
	/// <summary>
	/// Emission follows ActiveEnabled and visible on every update.
	/// </summary>
	public override void localUpdate(float deltaTime)
	{
		// Base to do our updating
		base.localUpdate(deltaTime);

		// Check for particle emitters
		if (particleObject != null && particleRenderer != null && myParticleEmitter != null)
		{
			// Check to see if we are changing our booleans
			myParticleEmitter.emit = ActiveEnabled && visible;

			// If the alpha is different, call it good
			if (particleRenderer.sharedMaterial.GetColor("_TintColor").a != alpha)
			{
				// Save our alpha to the renderer
				Color tint = particleRenderer.sharedMaterial.GetColor("_TintColor");
				tint.a = alpha;
				// Writing through material gives this renderer its own copy and leaves the shared
				// prefab material untouched. From then on sharedMaterial returns that copy, so the
				// check above sees the new alpha.
				particleRenderer.material.SetColor("_TintColor", tint);
			}
		}
	}
	
	public void trigger()
	{
		ActiveEnabled = true;
		visible = true;
	}
	
	public void untrigger()
	{
		ActiveEnabled = false;
		visible = false;
	}	
}
