/*
 * Shows an episode start confirmation. Open(episodeID, scene, script) checks
 * EpisodeManager.CanBegin, stores the IDs and pushes the window onto WindowQueue. The
 * parameterless Open reads those stored IDs to fill in reward, text, exhibit and button layout,
 * then takes exclusivity and pauses scripts. The play, diamond and resume handlers all go through
 * Play, which builds a SceneTransitionData, charges stars or starts a purchase, and, unless it
 * returns early, stores the transition and closes. The scene change is deferred to onFadeComplete,
 * reached when the close tween ends.
 */
using System;
// Confirmation UI window with simple text from and yes/no answer buttons
using UnityEngine;
using System.Collections.Generic;

internal class Gui_EpisodeConfirmationWindow : GuiWindow
{
    public UILabel playButtonLabel;
    public UILabel episodeTitle;
    public UITexture episodePreviewTexture;
    public UILabel episodeDescription;

    public UISprite rewardItem;

    public UILabel inProgressLabel;
    public UISprite inProgressBGSprite;
    public UILabel startMemoryLabel;
    public UISprite startMemoryBGSprite;
    public UIButton resumeButton;
    public UIButton playButton;
    public UILabel rewardItemLabel;
    public UILabel exhibitLabel;
	public UITexture exhibitImage;

    public UIButton playCurrencyButton;
    public UILabel playCurrencyLabel;
    public UILabel playCurrencySymbol;
    public UILabel playCurrencyName;	

    public UILabel playDiamondsLabel;
    public UIButton playDiamondsButton;

    public UIButton closeButton;
    public UILabel orLabel;

	// Set while the action is transitioning out of the window
	public SceneTransitionData transition;

    /// <summary>
    /// Set by Play after a star payment when the profile var promo2 equals 1. onFadeComplete then
    /// opens the promo window once, after requesting the scene change, and clears the flag.
    /// </summary>
    private bool showPromo = false;

    /// <summary>
    /// These stay empty until an Open with a CanBegin result of at least 1 stores them. The
    /// parameterless Open and Play both read them.
    /// </summary>
    private string EpisodeID = string.Empty;
    private string SceneID = string.Empty;
    private string ScriptID = string.Empty;

	/// <summary>
	/// Requested in the parameterless Open and dropped in onFadeComplete, so the window holds
	/// exclusivity from opening until the close tween has finished.
	/// </summary>
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	/// <summary>
	/// Passes an empty script, so a later star-paid Play runs no script.
	/// </summary>
	public void Open(string episodeID, string scene)
    {
        this.Open(episodeID, scene, string.Empty);
    }

    public void Open(string episodeID, string scene, string script)
    {
        // A null or empty scene falls back to the episode's FirstSceneID.
        if (String.IsNullOrEmpty(scene))
        {
            scene = EpisodeManager.GetEpisodeData(episodeID).FirstSceneID;
        }

        // With a CanBegin result of 1 or more, the IDs are stored and the window is queued.
        // Otherwise nothing is stored and the global script thought_under_construction runs
        // instead.
        if (EpisodeManager.CanBegin(episodeID) >= 1)
        {
            this.EpisodeID = episodeID;
            this.SceneID = scene;
            this.ScriptID = script;
            WindowQueue.Instance.Push(this);
        }
        else
        {
            Service.get<Service_GlobalScripting>().runScript("thought_under_construction");
        }
    }

    // Called from tweenscript to close the window
    private void onFadeComplete()
    {
        // Deactivation, exclusivity release, unpausing and OnClose all happen before the stored
        // transition is handed to the scene.
        NGUITools.SetActive(gameObject, false);
		exclusivity.drop(this);
        Game.current.PauseScripts = false;
        if (OnClose != null)
        {
            OnClose(this);
        }

		// Only Play sets transition, just before calling Close, so a Close from anywhere else
		// skips the scene change. It is cleared after use so that a later close cannot repeat the
		// change.
		if(transition != null) 
		{
			Game.current.currentScene.requestSceneChange(transition);
			transition = null;
            if (this.showPromo)
            {
				// Reached only when showPromo was set by a star payment; it opens the promo window
				// with the diamondPromo2 purchase and the value 1800.
				Gui_PromoWindow promoWin = GuiManager.current.getGui("promo_window") as Gui_PromoWindow;
                promoWin.Open("ui_promo_offer", "ui_promo_desc", myProfileManager.currentProfile.inventory.getPremiumPurchaseByID("diamondPromo2"), 1800);
                this.showPromo = false;
            }
		}
    }

    private void PlayClicked()
    {
        // If the star play button is active, the click pays with stars. When Open has hidden that
        // button for a started or key-purchased episode, Play runs without charging.
        if (NGUITools.GetActive(this.playButton.gameObject))
        {
            this.Play(true, false);
        }
        else
        {
            this.Play(false, false);
        }
    }
    
    private void PlayDiamondsClicked()
    {
        this.Play(false, true);
    }
    
    /// <summary>
    /// Resuming never charges. Play then either activates a purchased but unstarted key or goes
    /// straight to the transition.
    /// </summary>
    private void Resume()
    {
        this.Play(false, false);
    }

    private void Play(bool payStars, bool payDiamonds)
    {
        // Built up front, but only stored in transition if no payment path returns early.
        SceneTransitionData transitionData = new SceneTransitionData();

		// Load up all the info for the new scene
		EpisodeData episodeData = EpisodeManager.GetEpisodeData(this.EpisodeID);
		// An unknown EpisodeID makes Play do nothing.
		if(episodeData != null) 
		{
            // Split up the scene id into the scene and instance id.
            if (this.SceneID.Contains("/"))
            {
                // The split is at the last slash. A SceneID of "a/b/3" gives instanceID "a/b" and
                // secondSceneID "a/b/scene_3". Without a slash, "3" in current instance "x" gives
                // "x/scene_3".
                transitionData.instanceID = this.SceneID.Substring(0, this.SceneID.LastIndexOf("/"));
                transitionData.secondSceneID = transitionData.instanceID + "/scene_" + this.SceneID.Substring(this.SceneID.LastIndexOf("/") + 1);
            }
            else
            {
                transitionData.instanceID = Game.current.CurrentInstance;
                transitionData.secondSceneID = transitionData.instanceID + "/scene_" + this.SceneID;
            }

			// charge the player the required token count
			if(payStars) 
			{
				// A failed spend returns before anything is stored or closed, so the window stays
				// open and no transition happens.
				if(myProfileManager.currentProfile.spendRankStars(episodeData.Cost) == false) {
					// charge broken!
					return;
				}

                // Open adds RankStarOffset to the displayed cost and star count, so a positive
                // offset is zeroed once stars are actually spent.
                if (myProfileManager.currentProfile.RankStarOffset > 0)
                {
                    myProfileManager.currentProfile.RankStarOffset = 0; // reset this offset once spent
                }

				// log loot in episodemanager for use when generating the results
				Service_Loot.LootResult loot = new Service_Loot.LootResult();
				// Records the star cost as GRIND currency under the key "stars", and hands it to
				// Main.SaveEpisodeBegin with the episode ID.
				loot.Currencies.Add("stars", new Service_Loot.LootResult.Currency(Service_Loot.LootResult.Currency.eCurrencyType.GRIND, episodeData.Cost));
                if (myProfileManager.currentProfile.getVar("promo2") == 1)
                {
                    this.showPromo = true;
                }

				Main.SaveEpisodeBegin(episodeData.ID, loot);
			}
			else if(payDiamonds)
			{
                string buyMethod = "CASH";
				if (buyMethod == "CASH")
				{
					// Looks up a premium purchase named after the episode ID plus "_key". If it is
					// found, the loader fades in, analytics is tagged as a memory episode
					// purchase, RequestPurchase receives this window, and Play returns with no
					// transition. If no such purchase exists, control continues to the scene
					// transition below.
					Inventory.PremiumPurchase pp = myProfileManager.currentProfile.inventory.getPremiumPurchaseByID(episodeData.ID + "_key");
					if(pp != null)
					{
                        Gui_ActivityBlocker loader = GuiManager.current.getGui("purchase_loader") as Gui_ActivityBlocker;
                        if (loader != null)
                        {
                            loader.FadeIn();
                        }

						Analytics.PurchaseLocation = Analytics.EPurchaseLocation.MEMORY;
						Analytics.PurchaseType = Analytics.EPurchaseType.BUYEPISODE;
						pp.RequestPurchase(this);
						return;
					}
				}
				else if (buyMethod == "DIAMONDS")
				{
					InventoryItem ii = myProfileManager.currentProfile.getItem(episodeData.ID + "_key");
					if (myProfileManager.currentProfile.HasPCurrency((ulong)ii.GetPremiumCost()))
					{
						ii.ItemClass.RequestPurchasePremium(this);
						return;
					}
					else
					{
						Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;
						Analytics.PurchaseLocation = Analytics.EPurchaseLocation.MEMORY;
						(GuiManager.current.getGui("currency_store_window") as Gui_CurrencyStoreWindow).openToTab("diamonds");
						return;
					}
				}
			}
			else if (!EpisodeManager.HasBeenStarted(episodeData.ID) && EpisodeManager.HasKeyBeenPurchased(episodeData.ID))
			{
				// OR a purchased but unstarted act
				InventoryItem ii = myProfileManager.currentProfile.getItem(episodeData.ID + "_key");
				// A key bought but not started is activated through its item class instead of
				// transitioning here. If the item is missing, the transition proceeds.
				if(ii != null) 
				{
					ii.ItemClass.Activate();
					return;
				}
			}

			// Now trigger the screen transition
			transitionData.fadeToBlack = true;
			// Both fades use the colour parsed from the same CSV RGBA string, and the music fades
			// out.
			transitionData.fadeFromBlack = true;
			transitionData.fadeOutMusic = true;
			transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
			transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");

			// after storing the transition in the service layer, currentIsland receives it after we transition out
			transition = transitionData;
			// Close only starts the fade-out tween. The map closes and the stinger plays
			// immediately, while the scene change waits for onFadeComplete.
			Close();

			// Close the memory screen and the map
			((Gui_MapScreen)GuiManager.current.getGui("map")).closeMap();

            // Audible cue
           Service_Sound.play(SoundsManager.requestAudioClip("ui_game_start_stinger"), SoundType.EFFECT);

			// See if there's a script to run. Having a script
			// negates the need for a second scenepack
			if(!String.IsNullOrEmpty(this.ScriptID)) 
			{
				// The script runs only on a star-paid start; resume and unpaid paths skip it even
				// when ScriptID is set.
				if(payStars)
				{
					Service.get<Service_Scripting>().runScript(this.ScriptID);
				}
			}
		}		
	}
	
	/// <summary>
	/// When the stored EpisodeID is unknown, only activation, exclusivity, script pausing and the
	/// opening animation happen, and the widgets keep their previous contents.
	/// </summary>
	public override void Open()
	{

		// Enable the gui element in case it was closed
        NGUITools.SetActive(this.gameObject, true);

		// Fill in our memory data from the episode manager using the stored id
		EpisodeData episodeData = EpisodeManager.GetEpisodeData(EpisodeID);
		if (episodeData != null)
		{
            // Display the first item
            Dictionary<InventoryItem, int> itemList = Service.get<Service_Loot>().GetLootResult(episodeData.ID).Items;
            // Only the first loot entry is shown, scaled to 96 by 96. An empty item list leaves
            // the reward sprite and label unchanged.
            foreach (KeyValuePair<InventoryItem, int> pair in itemList)
            {
                Vector3 adjustedSize = new Vector3(96, 96, 1.0f);
                
                this.rewardItem.spriteName = pair.Key.SpriteName;
                this.rewardItemLabel.text = Localization.Localize(pair.Key.name);

                GCTools.ScaleSprite(this.rewardItem, adjustedSize, true);
                
                break; // First item should do it
            }

			// Text elements
            if (myProfileManager.currentProfile.Stars >= episodeData.Cost)
            {
                // The comparison uses the raw Stars and Cost; RankStarOffset is added only for
                // display. With cost 5, 3 stars and offset 2, the button is disabled and shows
                // "5/7". With cost 5, 6 stars and offset 0, it is enabled and shows "5".
                this.playButton.isEnabled = true;
                this.playButtonLabel.text = (episodeData.Cost + myProfileManager.currentProfile.RankStarOffset).ToString();
                this.startMemoryLabel.text = Localization.Localize("ui_ep_confirm_start");                  
            }
            else
            {
                this.playButton.isEnabled = false;
                this.playButtonLabel.text = (myProfileManager.currentProfile.Stars + myProfileManager.currentProfile.RankStarOffset).ToString() + "/" + (episodeData.Cost + myProfileManager.currentProfile.RankStarOffset).ToString();
                this.startMemoryLabel.text = Localization.Localize("ui_ep_confirm_earnstars");                                              
            }
            // With buyMethod set to CASH, the diamond button is hidden and the currency button
            // shown. The in-progress branch below may hide the currency button again.
            string buyMethod = "CASH";
			if(buyMethod == "CASH") 
			{
				// Using cash, so hide diamond button and flip flop the rest
                NGUITools.SetActive(this.playDiamondsButton.gameObject, false);
                NGUITools.SetActive(this.playCurrencyButton.gameObject, true);
			}
			else if(buyMethod == "DIAMONDS")
			{
				// Using diamonds, so replace the price label on the diamond button
                NGUITools.SetActive(this.playDiamondsButton.gameObject, true);
                NGUITools.SetActive(this.playCurrencyButton.gameObject, false);
				InventoryItem ii = myProfileManager.currentProfile.getItem(episodeData.ID + "_key");
                this.playDiamondsLabel.text = ii.GetPremiumCost().ToString();
			}

			// Use the Exhibit item for bottom resume
            Collection col = Collection.GetCollection(episodeData.NextExhibitID);
			// The exhibit image comes from level index 1 of the collection named by NextExhibitID.
			this.exhibitImage.mainTexture = TextureManager.loadTexture("data/images/Interface/Unlocks/" + col.collectionLevels[1].textureID);
            this.exhibitLabel.text = Localization.Localize(col.ID) + " " + Localization.Localize("ui_ep_confirm_exhibit");

			this.episodeTitle.text = Localization.Localize(episodeData.ID);
            this.episodeDescription.text = Localization.Localize(episodeData.Description);
            this.episodePreviewTexture.mainTexture = TextureManager.loadTexture("data/images/" + episodeData.Image);

            // A started or key-purchased episode gets the in-progress layout, where resume is the
            // only play button. Otherwise the start layout appears, and playCurrencyButton keeps
            // the state set by the buyMethod branch.
            if (EpisodeManager.HasBeenStarted(episodeData.ID) || EpisodeManager.HasKeyBeenPurchased(episodeData.ID))
            {
                NGUITools.SetActive(this.inProgressLabel.gameObject, true);
                NGUITools.SetActive(this.inProgressBGSprite.gameObject, true);
                NGUITools.SetActive(this.resumeButton.gameObject, true);
                NGUITools.SetActive(this.playButton.gameObject, false);
                NGUITools.SetActive(this.playCurrencyButton.gameObject, false);
                NGUITools.SetActive(this.playDiamondsButton.gameObject, false);

                NGUITools.SetActive(this.startMemoryLabel.gameObject, false);
                NGUITools.SetActive(this.startMemoryBGSprite.gameObject, false);
                NGUITools.SetActive(this.orLabel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(this.inProgressLabel.gameObject, false);
                NGUITools.SetActive(this.inProgressBGSprite.gameObject, false);
                NGUITools.SetActive(this.resumeButton.gameObject, false);
                NGUITools.SetActive(this.playButton.gameObject, true);
                NGUITools.SetActive(this.startMemoryLabel.gameObject, true);
                NGUITools.SetActive(this.startMemoryBGSprite.gameObject, true);
                NGUITools.SetActive(this.orLabel.gameObject, true);
            }

            //If user is a new user force them into the memory without a choice
           
				if(myProfileManager.currentProfile.TutorialMode)
				{
					// TutorialMode is re-read on every Open, so the close button is enabled again
					// once tutorial mode is off.
					this.closeButton.isEnabled = false;
				}
				else 
				{
					this.closeButton.isEnabled = true;
				}
		}


		// Exclusivity and the script pause are applied even when the episode lookup failed. Both
		// are undone only in onFadeComplete.
		exclusivity.request(this);

        Game.current.PauseScripts = true;
		// Animate opening
       Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(this.gameObject, 0, true, false, null, string.Empty);
        UIDarkener.Instance.Show(this.gameObject, 0);
	}
	
	public override void Close()
	{
       Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		// The tween names onFadeComplete on this object as its completion callback. The darkener,
		// by contrast, hides at the start of the fade-out rather than at its end.
		GCTools.playTweens(this.gameObject, 0, false, false, base.gameObject, "onFadeComplete");
        UIDarkener.Instance.Hide(this.gameObject);
	}

	public override void Enqueue(System.Collections.Generic.Dictionary<string, string> parameters)
	{

	}
}
