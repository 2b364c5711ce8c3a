/*
 * A congratulations window for a finished episode, driven by the rewards service. When the service
 * activates, the window queues itself. Open posts to Facebook or offers a Facebook upsell, may
 * prompt for an iOS rating, and fills one or two hidden-object reward images, the first loot item
 * and a preview of the next exhibit. It also records analytics, pauses scripts and saves the
 * episode finish. The service's deactivation closes the window, and onFadeComplete runs the
 * service's script, resets the service and unpauses scripts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_EpisodeRewardsWindow : GuiWindow
{
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	private Service_EpisodeRewardsWindow congratsSvc = Service.get<Service_EpisodeRewardsWindow>();
	private Service_Scripting scripting = Service.get<Service_Scripting>();
	
	public UITexture singleHobRewardTexture;
	public UITexture topHobRewardTexture;
	public UITexture bottomHobRewardTexture;	
	
	public UIPanel singleHobRewardPanel;
    public UIPanel doubleHobRewardPanel;
	
	public UILabel singleHobRewardLabel;
	public UILabel topHobRewardLabel;
	public UILabel bottomHobRewardLabel;
	
	public UISprite rewardItem; // item icon
	public UILabel rewardItemLabel; // item name
	
	// Exhibit start
	public UILabel exhibitLabel;
	
	public UITexture exhibitImage;
	
	/// <summary>
	/// Pushes onto the WindowQueue instead of opening directly, so the queue decides when Open
	/// runs.
	/// </summary>
	public void rewardsSvc_activated()
	{
		WindowQueue.Instance.Push(this);
	}
	
	void rewardsSvc_deactivated()
	{
		Close();
	}
	
	public override void LocalStart()
	{
		base.LocalStart();
	
		congratsSvc.activated += rewardsSvc_activated;	
		congratsSvc.deactivated += rewardsSvc_deactivated;
	}
	
	/// <summary>
	/// Closes through the service, whose deactivated event calls Close.
	/// </summary>
	void CloseClicked()
	{
		congratsSvc.deactivate();
	}
	
	/// <summary>
	/// The follow-up script runs before the service is reset.
	/// </summary>
	void onFadeComplete()
	{
		if(!string.IsNullOrEmpty(congratsSvc.scriptID))
			scripting.runScript(congratsSvc.scriptID);
		
		congratsSvc.Reset();
		NGUITools.SetActive(gameObject, false);
		exclusivity.drop(this);
		
		Game.current.PauseScripts = false;
		if(OnClose != null)
			OnClose(this);
	}
	
	void loginComplete()
	{
		if(FB.IsLoggedIn)
			FaceBookWrapper.PostMemoryComplete(Game.current.CurrentInstance);
	}
	
	public override void Open()
	{
		// A logged-in player posts straight away. Otherwise the Facebook upsell appears only for
		// episode_0, and it posts from loginComplete if the login succeeds.
		if(FB.IsLoggedIn) {
			// Hack
			FaceBookWrapper.PostMemoryComplete(Game.current.CurrentInstance);
		}
		else if(congratsSvc.EpisodeID != null && congratsSvc.EpisodeID == "episode_0") {
			Gui_UpsellFacebook.instance.onUpsellComplete += loginComplete;
			Gui_UpsellFacebook.instance.Open();
		}
		
		// Asks for a rating when the stored rated version differs from the current bundle version,
		// but never for episode_0.
		if(myProfileManager.currentProfile.getUserProperty("ios_app_version_rated") != BundleVersionBindings.BundleVersion && congratsSvc.EpisodeID != null && congratsSvc.EpisodeID != "episode_0")
		{
			((Gui_IosRate)GuiManager.current.getGui("ios_rate")).Open();
		}
		
		// Names with no matching puzzle are skipped. The first match fills the top slot and each
		// later match overwrites the bottom slot, so with three matches the third one wins.
		// Exactly one match uses the single panel; zero or two or more use the double panel.
		int rewardItemCount = 0;
		foreach(string i in GCTools.csvToStringList(congratsSvc.rewardItems))
		{			
			Puzzle p = myProfileManager.currentProfile.puzzles.getByName(i);
			
			if(p != null)
			{
				rewardItemCount++;

				if(rewardItemCount == 1)
				{
					topHobRewardTexture.mainTexture = TextureManager.loadTexture("data/images/"+p.ImageID);
					topHobRewardLabel.text = Localization.Localize(p.Name);
				}
				else
				{
					bottomHobRewardTexture.mainTexture = TextureManager.loadTexture("data/images/"+p.ImageID);
					bottomHobRewardLabel.text = Localization.Localize(p.Name);
				}
			}
		}
		
		if(rewardItemCount == 1)
		{
			singleHobRewardTexture.mainTexture = topHobRewardTexture.mainTexture;
			singleHobRewardLabel.text = topHobRewardLabel.text;
			
		 	NGUITools.SetActive(singleHobRewardPanel.gameObject, true);
		 	NGUITools.SetActive(doubleHobRewardPanel.gameObject, false);
		}
		else
		{
		 	NGUITools.SetActive(singleHobRewardPanel.gameObject, false);
		 	NGUITools.SetActive(doubleHobRewardPanel.gameObject, true);
		}
		
		// Load Exhibit data
		if(congratsSvc.EpisodeID != null) {
			Service_Loot serviceLoot = Service.get<Service_Loot>();
			Service_Loot.LootResult loot = serviceLoot.Loot(congratsSvc.EpisodeID);
			
			// Grab the first item in the loot
			foreach(KeyValuePair<InventoryItem, int> itemSet in loot.Items) {
				rewardItem.spriteName = itemSet.Key.SpriteName;
				rewardItemLabel.text = Localization.Localize(itemSet.Key.name);
				GCTools.ScaleSprite(rewardItem, new Vector3(96, 96, 1), true);
				break;
			}
			
			EpisodeData episode = EpisodeManager.GetEpisodeData(congratsSvc.EpisodeID);
			Collection nextExhibit = Collection.GetCollection(episode.NextExhibitID);
			
			exhibitImage.mainTexture = TextureManager.loadTexture("data/images/Interface/Unlocks/" + nextExhibit.collectionLevels[1].textureID);
			exhibitLabel.text = Localization.Localize(nextExhibit.ID) + " Exhibit";
			
			// Record the episode completed.
			Analytics.EpisodeCompleteEvent(episode, loot);
		}
		
		// Scripts stay paused until onFadeComplete.
		exclusivity.request(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		Game.current.PauseScripts = true;
		
		NGUITools.SetActive(gameObject, true);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject,0.0f);
		
		Main.SaveEpisodeFinish(Game.current.CurrentInstance);
	}
	
	/// <summary>
	/// Exclusivity is not released here; onFadeComplete releases it after the fade.
	/// </summary>
	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}
	
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}

	/// <summary>
	/// Removes the two handlers added in LocalStart.
	/// </summary>
	void OnDestroy()
	{
		congratsSvc.activated -= rewardsSvc_activated;	
		congratsSvc.deactivated -= rewardsSvc_deactivated;
	}
}
