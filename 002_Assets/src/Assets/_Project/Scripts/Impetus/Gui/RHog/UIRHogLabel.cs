using UnityEngine;

public class UIRHogLabel : MonoBehaviour
	{
	// total time for UITextures of both shadow and Label (they have different behavior but same total time
	private const float shadowTotalTime = 1f;
	private const float defaultShadowSize = 88;
	// alphas of UITextures
	private const float shadowTotalAlpha = .25f;		// shadow alpha and size don't really change
	private const float labelAlpha = .35f;

	/// <summary>
	/// Update advances modes by adding 1, so the declared order is the state sequence. STRIKING and
	/// STRIKED each last one frame, then FADING, then DONE.
	/// </summary>
	public enum RHogLabelMode
		{SHOWING = 1, STRIKING, STRIKED, FADING, DONE} // so that STRIKING and STRIKED equal less than FADING in value. Allows me to check <FADING for object existing in a slot.
	
	// WE'RE SETTING THIS WITH AN ANY OBJECT BECAUSE THE LABELS CAN BE INVENTORY COLLECTABLES OR REGULAR RHITEMS
	// WE'RE GOING TO DO AN IS CHECK WHEN WE USE THE ITEM LATER
	public object item;
	public object nextItem;
	public UILabel Label;	
	
	private float modeProgressTimer;
	
	/// <summary>
	/// This field initializer runs at construction, so Service_RHog must be available before this
	/// component is created.
	/// </summary>
	private Service_RHog rhog = Service.get<Service_RHog>();
	private RHogLabelMode labelMode = RHogLabelMode.SHOWING;
	
	void Start()
		{
		// if we arnet in game, we don't have to bother doing any of this shizanip.
		if(GuiManager.current == null) { return; }
		
		rhog.onListUpdated += rhog_onListUpdated;
		rhog.onListUpdatedFast += rhog_onListUpdatedFast;
		}
	
	void rhog_onListUpdatedFast()
		{
		// and we don't set the getItemFound state
		
		if( item != null && rhog.checkItemFound(item) == true )
			{
			// "setitemfound" sets the "found" boolean of the RHItem instances, so we turn invisible now that we're being striked
			if(item is RHItem)
				{
				((RHItem)item).visible = false;
				}
			// Only SHOWING starts a strike, so repeated list updates never restart a strike or
			// interrupt a fade.
			if( labelMode == RHogLabelMode.SHOWING )
				{
				labelMode = RHogLabelMode.STRIKING;
				}
			}
		
		updateText();
		}
	
	void OnLocalize(Localization loc)
		{
		updateText();
		}
	
	void rhog_onListUpdated()
		{
		// catching newly found items and animating 'em off
		if( rhog.checkItemFound(item) == true )
			{
			if( labelMode == RHogLabelMode.SHOWING )
				{
				labelMode = RHogLabelMode.STRIKING;
				}
			}
			
		updateText();
		}
	
	// ONLY USE THIS TO SET THE LABEL THE FIRST TIME.
	public void setItem(object item)
		{
		this.item = item;
		labelMode = RHogLabelMode.SHOWING;
		Label.alpha = 1;
		
		Label.text = RHogBase.getObjectID(item);
		
		// Resetting the timer makes each new label's fade last the full shadowTotalTime.
		modeProgressTimer = 0;
		updateText();
		}
	
	public void setNextItem(object item)
		{
		nextItem = item;
		// This forces FADING from any mode. The actual swap happens in Update once the mode
		// reaches DONE.
		labelMode = RHogLabelMode.FADING;
		}
		
	// WE'RE GOING TO USE OUR LOCALIZATION TABLE
	private void updateText()
		{
		// Items that aren't RHItem keep the text set from getObjectID in setItem.
		if( item is RHItem)
			{
			Label.text = Localization.Localize(((RHItem)item).id);
			}
		}
		
	void Update()
		{
		if(GuiManager.current == null) { return; }

		//WE'RE GOIN TO INITIALIZE ONE OF THESE BADDIES WITH EVERY OBJECT WE WANT TO FIND TO SET MODES PROPERLY
		float dt = Time.deltaTime;
		
		// these timeless modes trigger the animations of the nested child (the timeless mode that is using this actual script)
		if( labelMode == RHogLabelMode.STRIKING ) // if (currently selected object is a found item)
			{
			labelMode = labelMode+ 1;
			}
		else if( labelMode == RHogLabelMode.STRIKED )
			{
			labelMode = labelMode+ 1;
			}
		
		// but alpha lerps are done on our own of the UITextures
		else if( labelMode == RHogLabelMode.FADING )
			{
			// The lerp never reaches 0 by itself. At 60 fps alpha drops about 5% per frame,
			// leaving roughly 0.05 after the one-second timer.
			Label.alpha = Mathf.Lerp(Label.alpha,0, dt * 3);
			if( GCTools.approachValue(ref modeProgressTimer, shadowTotalTime, dt) )
				{
				labelMode = labelMode+ 1;
				// sometimes, extreme frame rates that this mobile device won't do well with will skip the value. SO SET IT TO 0
				Label.alpha = 0;
				}
			}
		
		// we'll do the nextItem assignment the frame after we've finished the fade/no rehashing
		else if( labelMode == RHogLabelMode.DONE && nextItem != null )
			{
			setItem(nextItem);
			nextItem = null;
			}
		}
		
	void OnDestroy()
		{
		rhog.onListUpdated -= rhog_onListUpdated;
		rhog.onListUpdatedFast -= rhog_onListUpdatedFast;
		}
	}
