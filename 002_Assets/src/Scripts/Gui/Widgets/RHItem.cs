using System;
using System.Collections.Generic;
using UnityEngine;

// Represents an item that goes into a RHog stack.
// These items, once they have been clicked on, have a standard flourish
// effect which involves resizing the object and flashing it.
public class RHItem : FlourishableItem
{
    public string stackID;
    protected string script;
    protected int m_difficulty;
    public int Difficulty { get { return m_difficulty; } }
    private bool clicked = false;
    private Service_RHog rhog = Service.get<Service_RHog>();
    /// <summary>
    /// Guards collection: once triggered, clicks are refused and InstantCollect returns false.
    /// </summary>
    private OneShot flourishSwitch = new OneShot();
		
    protected Service_Scripting scriptService = Service.get<Service_Scripting>();

    private string bombParticleID = "Particles/BombEffect";

    public override void initFromXmlNode(GCXmlNode node)
    {
        isClickable = true;
        base.initFromXmlNode(node);
        stackID = node.getAttribute("stack");
        script = node.getAttribute("script", string.Empty);
			
        // Defaults to 0; int.Parse throws on a non-numeric attribute.
        m_difficulty = int.Parse(node.getAttribute("difficulty","0"));
        NGUITools.AddWidgetCollider(this.gameObject);
    }

    public override bool mouseDown(Point2D mouseLoc)
    {
        // Accepts the press only for an uncollected item the RHog service validates, hit inside
        // its map.
        if (!flourishSwitch.isTriggered && rhog.validate(this) && base.mouseDown(mouseLoc) && isPointWithinMap(getLocalMouseLocation(mouseLoc)))
        {
            clicked = true;
            return true; // pass a click
        }
        else
        {
            return false; // don't pass it
        }
    }

    public override void mouseDrag(Vector2 delta)
    {
        // Any drag cancels the pending click, so press, drag and release does not collect.
        clicked = false;
        base.mouseDrag(delta);
    }

    public override void mouseUp(Point2D mouseLoc)
    {
        // Press and release must both land inside the map, and trigger must succeed, before
        // collection starts.
        if (clicked && isPointWithinMap(getLocalMouseLocation(mouseLoc)) && flourishSwitch.trigger())
        {
            beginItemCollect();
        }
        clicked = false;
        base.mouseUp(mouseLoc);
    }
		
    //Time to Find Item Pressed - Indicates where HOG item is
    public void DoHighlightEffect()
    {
        // Only items currently listed in rhog.currentItems get the radar highlight.
        if (rhog.currentItems.Contains(this))
        {
            //Play Radar Sound
            Service_Sound.play(SoundsManager.requestAudioClip("ui_sonar_ping"), SoundType.EFFECT);
			
            GameObject particle = myBundleManager.loadPrefabFromAssetBundle("particles/Radar/RadarPing_Small_Prefab");
            if (particle != null)
            {
                GameObject.Instantiate(particle, gameObject.transform.position, gameObject.transform.rotation);
            }
            showWhereIAm();
        }
    }
		
    public bool InstantCollect()
    {
        // Skips the click checks but still validates and consumes the one-shot, so an item cannot
        // be collected twice.
        if (rhog.validate(this) && flourishSwitch.trigger())
        {
            GameObject particle = null;
            GameObject particlePrefab = myBundleManager.loadPrefabFromAssetBundle(bombParticleID);
            if (particlePrefab != null)
            {
                particle = (GameObject)GameObject.Instantiate(particlePrefab, this.transform.position,
                                                              this.transform.rotation);
                particle.name = "RHOG Collect Particle " + this.name;
                particle.layer = LayerMask.NameToLayer("Particles");
            }			
            beginItemCollect();
            return true;
        }

        return false;
    }
		
    public override void localUpdate(float deltaTime)
    {
        base.localUpdate(deltaTime);
    }

    // Do the standard flourish on an RHItem.
    // This code right now assumes that the position of an RHItem wont be changed during
    // the flourish process.
    private void beginItemCollect()
    {
        // register the item as found
        rhog.setItemFound(this);

        // Do a flourish on the current item scale to 1
        flourish(1f);

        GameObject particle = null;
        GameObject particlePrefab;

        // If there is a combo boost active, play the combo particle
        // Do this before we allow the next level of RHog to be loaded
        if (Service.get<Service_RHog>().ComboBoostActive)
        {
            particlePrefab = myBundleManager.loadPrefabFromAssetBundle("particles/ComboCollectionEffect");
        }
        else
        {
            particlePrefab = myBundleManager.loadPrefabFromAssetBundle("PreFabs/CollectionParticle/CollectionParticle_Prefab");
        }
		
        if (particlePrefab != null)
        {
            particle = (GameObject)GameObject.Instantiate(particlePrefab);
            particle.name = "RHOG Collect Particle " + this.name;
            particle.layer = LayerMask.NameToLayer("Particles");
        }
        else
        {
            Debug.LogError("Missing 'PreFabs/CollectionParticle/CollectionParticle_Prefab' particle!!!");
        }

        // Run a script if present
        if (script != string.Empty)
        {
            scriptService.runScript(script);
        }

        if (particle != null)
        {
            // Non-centred items offset by half their size. Example: size (200,100) moves the
            // particle by (100,-50).
            if (alignment == Alignment.CENTER)
            {
                particle.transform.position = gameObject.transform.position;
            }
            else // Use App alignment
            {
                particle.transform.position = gameObject.transform.position +
                                              new Vector3(size.x / 2, -size.y / 2);
            }
        }
			
        // Reset the HOG penalty Counter
        Gui_Cursor.instance.clickMonitor.resetCounters();

        if (Gui_Cursor.instance.clickMonitor.showingPenaltyHelp)
        {
            Gui_Cursor.instance.clickMonitor.closeByRHItem = true;
        }		
    }

    protected override List<string> getSaveDataProperties()
    {
        List<string> rVal = base.getSaveDataProperties();
        // alpha and visible are left out of this item's save data.
        if (rVal.Contains("alpha"))
        {
            rVal.Remove("alpha");
        }
        if (rVal.Contains("visible"))
        {
            rVal.Remove("visible");
        }
        return rVal;
    }
}
