/*
 * Shows the results of an unranked puzzle run: the score, the first found reward item and a share
 * button that posts the completion to Facebook. Open reads the puzzle named by
 * Service_RHog.lastPuzzleInstance and the congrats service's found items. Close fades out, and
 * then onFadeComplete runs any pending congrats script and deactivates the congrats service, which
 * also closes the tally screen.
 */
using UnityEngine;
using System.Collections.Generic;

//Unranked HOB Window
public class Gui_HOBUnrankedCompleteWindow : GuiWindow 
{
	#region Members & variables
	
	public UISprite		    RewardImage;
	public UILabel			itemNameLabel;
	public UILabel			scoreLabel;
	public UIButton			shareButton;

	//Private
	private Puzzle				currentPuzzle;
	private Service_CongratsBox congratsSvc = Service.get<Service_CongratsBox>();
	private Service_Scripting scripting = Service.get<Service_Scripting>();
	#endregion

	#region UI callbacks
	
	private void closeClicked()
	{
		Close();
	}

	/// <summary>
	/// Runs as the finish message named in Close, after the fade-out tween ends.
	/// </summary>
	void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
		
		if (!string.IsNullOrEmpty(congratsSvc.scriptID))
		{
			scripting.runScript(congratsSvc.scriptID);
		}
		
		congratsSvc.deactivate();
		
		if (OnClose != null)
		{
			OnClose(this);
		}
	}
	
	//Share button publishes the HoB complete
	private void shareClicked()
	{
		if (FB.IsLoggedIn)
		{
			publishHobComplete();
		}
		else
		{
			// A logged-out player sees the Facebook upsell, with publishing subscribed to its
			// completion; publishHobComplete checks the login again before posting.
			Gui_UpsellFacebook.instance.onUpsellComplete += publishHobComplete;
			Gui_UpsellFacebook.instance.Open();	
		}
	}
	
	private void publishHobComplete()
	{
		if(FB.IsLoggedIn)
		{
			bool success = false;
			Puzzle p = myProfileManager.currentProfile.puzzles.getByName(Service_RHog.lastPuzzleInstance);
			if (null != p)
			{
				// The button stays enabled only when a puzzle is found and PostHobComplete returns
				// false; otherwise it is disabled.
				success = !FaceBookWrapper.PostHobComplete(p.PublishID);
			}
			
			if (shareButton != null)
			{
				shareButton.isEnabled = success;
			}
		}
	}

	#endregion
	
	#region Public methods	
	public override void Open()
	{
		//Alwayse enable the button on open
		if (shareButton != null)
		{
			// The button is re-enabled on every open, because a share during an earlier showing
			// may have disabled it.
			shareButton.isEnabled = true;
		}				
		
		NGUITools.SetActive(gameObject, true);
		
		//Get current puzzle
		currentPuzzle = myProfileManager.currentProfile.puzzles.getByName(Service_RHog.lastPuzzleInstance);
		//If we're awaiting results ane still in the previous scene...
		if ( (null != currentPuzzle) && (Game.current.currentScene.name.Contains("rhog")) )
		{			
			//Populate score
			scoreLabel.text = currentPuzzle.InstanceScore.ToString("#,##0");
			
			//Reward Items
			if (congratsSvc.FoundItems.Count > 0)
			{
				foreach (KeyValuePair<InventoryItem, int> itemPair in congratsSvc.FoundItems)
				{
					// Only the first found item in enumeration order is shown.
					RewardImage.spriteName = itemPair.Key.SpriteName;
					GCTools.ScaleSprite(RewardImage, new Vector3(128, 128, 128), true);
					itemNameLabel.text = Localization.Localize(itemPair.Key.name);
					break; //only display first result
				}
			}
			else
			{
				RewardImage.spriteName = string.Empty;
			}
		}
		
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);
		GCTools.playTweens(gameObject, 1, true);
	}
	
	
	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		// Plays tween group 2 backwards and sends onFadeComplete to this object when it finishes.
		GCTools.playTweens(gameObject, 2, false, true, gameObject, "onFadeComplete");
	}
	
	
	public override void Enqueue(System.Collections.Generic.Dictionary<string, string> parameters)
	{
	}
	
	#endregion
}
