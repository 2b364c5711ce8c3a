/*
 * Instantiates a prefab named in XML, can move it to this widget's position and parent it to the
 * widget, and assigns its layer. Its active flag tracks ActiveEnabled && visible at init and on
 * every localUpdate, and cleanup destroys it.
 */
using UnityEngine;
using System;

public class PlacePrefab : GhostGameWidget
{
	private GameObject prefabObject;
	private string prefabLayer = string.Empty;
	private bool setLayers = true;
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		//set our globals as specified in the file
		UnityEngine.Object temp = myBundleManager.loadPrefabFromAssetBundle(node.getAttribute("prefab"));
		// An empty layer name means the layer is picked below from SubScene membership.
		prefabLayer = node.getAttribute("layer",string.Empty);
		// A missing setLayers attribute defaults to true.
		setLayers = GCTools.stringToBool(node.getAttribute("setLayers"), true);
	
		if(temp != null)
		{
		    prefabObject = (GameObject)GameObject.Instantiate(temp);
			prefabObject.name = this.id + "_prefab";
			// Both override flags default to false. In that case the instance keeps the prefab's
			// own position and has no parent, so it does not follow the widget.
			if (GCTools.stringToBool(node.getAttribute("override_transform","false")))
			{
				prefabObject.transform.position = base.gameObject.transform.position;
			}
			if (GCTools.stringToBool(node.getAttribute("override_parent","false")))
			{
				prefabObject.transform.parent = base.gameObject.transform;
			}
			// Setting the active state right after creation keeps a hidden or disabled widget from
			// showing the prefab before the first localUpdate.
			prefabObject.SetActive(ActiveEnabled && visible);
			if (setLayers)
			{
				if (!string.IsNullOrEmpty(prefabLayer))
				{
					GCTools.MoveToLayer(prefabObject.transform, LayerMask.NameToLayer(prefabLayer));
				}
				else
				{
					SubScene sub = NGUITools.FindInParents<SubScene>(this.gameObject);
					if (sub != null)
					{
						GCTools.MoveToLayer(prefabObject.transform, LayerMask.NameToLayer("SubsceneParticles"));
					}
					else
					{
						GCTools.MoveToLayer(prefabObject.transform, LayerMask.NameToLayer("Particles"));
					}
				}
			}
		}
		else
		{
			Debug.LogWarning("(PlacePrefab) WARNING: The Prefab You wish to instantiate  \"" + node.getAttribute("prefab") + "\" doesn't exist!  Please check your spelling and Prefab name.");
		}
	}
	
	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);
		if(prefabObject != null)
		{
			prefabObject.SetActive(ActiveEnabled && visible);
		}
	}
	
	public override void cleanup ()
	{
		base.cleanup ();
		// The instance may have no parent, so it is destroyed explicitly rather than left to the
		// widget's own teardown.
		if (prefabObject != null)
		{
			GameObject.Destroy(prefabObject);
		}
	}	
}
