/*
 * Spawns a portal prefab at this widget's position in postInit and gives its mesh a copy of a
 * distortion material with an override texture. It then drives the grow animation forward or
 * backward. localUpdate keeps the instance on the widget's layer and records the grow clip's time
 * while it plays. PlayGrowEffect and ResetPortal use that time to resume from where the last run
 * stopped. These play methods and PlayBurstEffect expect postInit to have created the instance.
 */
using UnityEngine;
using System;

class PortalEffect : GhostGameWidget
{
	private GameObject portalInstance;
	string growAnim;
	string burstAnim;
	/// <summary>
	/// Time in the grow clip at the last frame an animation was playing. 0 is treated as unset.
	/// </summary>
	private float lastTime;
	private string overrideMatName;
	private string overrideTexName;
	private string prefabName;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		overrideTexName = node.getAttribute("override_texture");
		overrideMatName = node.getAttribute("portal_material");
		prefabName = node.getAttribute("prefab");
		growAnim = node.getAttribute("grow_anim");
		burstAnim = node.getAttribute("burst_anim");
	}
	
	public override void postInit ()
	{
		base.postInit ();
		
		UnityEngine.Object prefab = myBundleManager.loadPrefabFromAssetBundle(prefabName);
		// The path is built under data/images/ even when override_texture is empty.
		Texture2D tex = TextureManager.loadTexture("data/images/" + overrideTexName);
		
		if (prefab != null)
		{
			portalInstance = (GameObject)GameObject.Instantiate(prefab);
			portalInstance.name = this.id + "_prefab";
			portalInstance.transform.position = base.gameObject.transform.position;
			
			//initialize unity material settings
			lastTime = 0f;
			// Sampling at 0.1 poses the prefab from its default clip before the material is set.
			portalInstance.SampleAnimation(portalInstance.animation.clip, 0.1f);
			
			//initialize materials in actual z plane;
			MeshRenderer meshRenderer = portalInstance.GetComponentInChildren<MeshRenderer>();
			// The first child MeshRenderer is preferred. Without one, the code falls back to a
			// scene-wide search by object name.
			GameObject surface = meshRenderer != null ? meshRenderer.gameObject : null;
			if (surface == null)
			{
				surface = GameObject.Find("polySurface1");
			}
			//load material
			Material myMat;
			
			if (!string.IsNullOrEmpty(overrideMatName))
			{
				// The loaded material is instantiated, so setting the texture changes only this
				// copy, not the shared asset.
				myMat = (Material)GameObject.Instantiate(Resources.Load(overrideMatName));
			}
			else
			{
				myMat = (Material)GameObject.Instantiate(Resources.Load("Materials/Portal_Distortion"));
			}
			myMat.SetTexture("_OverrideTex", tex);
			surface.renderer.material = myMat;
			
			// Layer 0 leaves layers untouched. Otherwise the move covers the whole hierarchy from
			// the instance's root.
			if (layer > 0)
			{
				GCTools.MoveToLayer(portalInstance.transform.root,this.layer);
			}
		}
		else
		{
			Debug.LogWarning("(PortalEffect) WARNING: The Prefab You wish to instantiate  \"" + prefabName + "\" doesn't exist!  Please check your spelling and Prefab name.");
		}
		

		if (portalInstance != null)
		{
			lastTime = 0f;
			portalInstance.SampleAnimation(portalInstance.animation.clip, 0.1f);
		
			//set grow anim
			portalInstance.animation[growAnim].speed = -1f;
			portalInstance.animation[growAnim].time = 0.1f;
			portalInstance.animation.Play(growAnim);		
		}
	}
	
	public override void localUpdate (float deltaTime)
	{
		base.localUpdate (deltaTime);
		
		if (portalInstance == null)
		{
			return;
		}
		//adjust layering
		if (portalInstance.gameObject.layer != base.gameObject.layer)
		{
			// This runs whenever the layers differ, so moving the widget to another layer carries
			// the portal with it.
			GCTools.MoveToLayer(portalInstance.transform, base.gameObject.layer);
		}
		
		//log the time while this is fading out..
		if (portalInstance.animation.isPlaying)
		{
			// isPlaying is true for any clip, so the grow clip's time is also read while the burst
			// plays.
			lastTime = portalInstance.animation[growAnim].time;
		}
	}
	
	public void PlayGrowEffect()
	{
		//set us active
		portalInstance.SetActive(true);
		//set our time to our keep the same place we were
		if (lastTime == 0f)
		{
			// An unset time becomes 0.1, matching the initial pose. For example, a grow requested
			// before any playback runs forward from 0.1.
			lastTime = 0.1f;
		}
		portalInstance.SampleAnimation(portalInstance.animation.clip, lastTime);
		portalInstance.animation[growAnim].speed = 1f;
		portalInstance.animation[growAnim].time = lastTime;
		portalInstance.animation.Play(growAnim);
	}
	
	public void PlayBurstEffect()
	{
		// The grow clip's speed is set back to forward before the burst clip starts.
		portalInstance.animation[growAnim].speed = 1f;
		portalInstance.animation.Play(burstAnim);
	}
	
	public void ResetPortal()
	{
		// The grow clip plays backward from the recorded time, reversing a partly grown portal
		// from where it stopped.
		portalInstance.animation[growAnim].time = lastTime;
		portalInstance.animation[growAnim].speed = -1f;
		portalInstance.animation.Play(growAnim);		
	}
	
	public override void cleanup ()
	{
		base.cleanup ();
		if (portalInstance != null)
		{
			GameObject.Destroy(portalInstance);
		}
	}
}
