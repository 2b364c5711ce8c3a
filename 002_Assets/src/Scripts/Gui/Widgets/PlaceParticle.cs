/*
 * Loads a particle prefab named by the node's "prefab" attribute, instantiates it as a child at
 * this widget's position, and puts it on a particle layer chosen by whether a SubScene encloses
 * the widget. Each frame, localUpdate copies the widget's visibility and active state onto
 * whichever particle components the prefab carries.
 */
using UnityEngine;
using System;

public class PlaceParticle : GhostGameWidget
{
	private GameObject particleObject;
	private ParticleRenderer particleRenderer;
	private ParticleEmitter myParticleEmitter;
	private ParticleSystem myParticleSystem;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		//set our globals as specified in the file
		if(!string.IsNullOrEmpty(node.getAttribute("prefab")))
		{
			// The attribute is read again at each use. An empty value skips this whole block, so
			// no object is created.
			UnityEngine.Object temp = myBundleManager.loadPrefabFromAssetBundle(node.getAttribute("prefab"));
			if(temp != null)
			{
				// An asset of another type with the same name is only logged. particleObject stays
				// null, so localUpdate does nothing.
				if (temp is GameObject)
				{
			    	particleObject = (GameObject)GameObject.Instantiate(temp);
				}
				else
				{
					Debug.Log("The prefab you wish to instantiate '" + node.getAttribute("prefab") + "', is not a GameObject. Please check for duplicate names.");
				}
			}
			else
			{
				Debug.LogWarning("(PlaceParticle) WARNING: The Prefab You wish to instantiate  \"" + node.getAttribute("prefab") + "\" doesn't exist!  Please check your spelling and Prefab name.");
			}
			
			if (particleObject != null)
			{
				particleObject.transform.parent = this.transform;
				particleObject.transform.position = this.transform.position;
				
				// Any of these three may be null, and localUpdate checks each before use. That
				// lets a prefab with only the legacy renderer and emitter pair, or only a
				// ParticleSystem, both work.
				particleRenderer = particleObject.GetComponent<ParticleRenderer>();
				myParticleEmitter = particleObject.GetComponent<ParticleEmitter>();
				myParticleSystem = particleObject.GetComponent<ParticleSystem>();
				
				SubScene sub = NGUITools.FindInParents<SubScene>(this.gameObject);
				if (sub != null)
				{
					// The SubScene lookup walks up from this widget's GameObject. If one is found
					// the object goes to "SubsceneParticles", otherwise to "Particles".
					GCTools.MoveToLayer(particleObject.transform, LayerMask.NameToLayer("SubsceneParticles"));
				}
				else
				{
					GCTools.MoveToLayer(particleObject.transform, LayerMask.NameToLayer("Particles"));
				}
			}
		}
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		
		//update the visibilit of particleemitter based on visiblity of widget
		if (particleObject != null)
		{
			if (particleRenderer != null && myParticleEmitter != null)
			{
				// The renderer follows visible while the emitter follows ActiveEnabled, so a
				// hidden but active widget keeps emitting unseen.
				particleRenderer.enabled = visible;			
				myParticleEmitter.emit = ActiveEnabled;
			}
			
			if (myParticleSystem != null)
			{			
				// Play and Stop are called only when the state changes, so a running system is not
				// restarted every frame.
				if (!myParticleSystem.isPlaying && ActiveEnabled)
				{
					myParticleSystem.Play();
				}
				
				if (myParticleSystem.isPlaying && !ActiveEnabled)
				{
					myParticleSystem.Stop();
				}
				
				// Emission follows visible separately from playing. For example, an active but
				// invisible widget leaves the system playing with emission off.
				myParticleSystem.enableEmission = visible;
			}
		}
	}
}
