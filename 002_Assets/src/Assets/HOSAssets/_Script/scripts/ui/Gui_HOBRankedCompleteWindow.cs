/*
 * Shows the results of a ranked puzzle run: the score, the star bonus, the rank stars, the first
 * found reward item, a five-slot weekly leaderboard and a paid replay. Open reads the puzzle named
 * by Service_RHog.lastPuzzleInstance and the congrats service's stars and found items.
 * ShowLoaderboard merges real leaderboard entries with placeholder friends captured from the slots
 * in LocalStart. ReplayClicked spends coins and reloads the same scene and instance; when coins
 * are short it offers a diamond purchase whose confirmation calls ReplayClicked again. Close fades
 * out, then onFadeComplete runs any pending congrats script, deactivates the congrats service and
 * may queue the collections window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Ranked HOB Window
public class Gui_HOBRankedCompleteWindow : GuiWindow
{
	#region Members & variables
	
	/// <summary>
	/// Leaderboard rows; ShowLoaderboard fills at most five of them, and LocalStart turns all but
	/// the last into placeholder friends.
	/// </summary>
	public HighScoreSlot[]	scoreSlots;
	public IOSHighScoreSlot[]	iosScoreSlots;
	
	public UILabel			PlayerScore;
	public UISprite		    RewardImage;
	public UISprite         RewardStar;
	public UILabel			StarLabel;
	
	public UILabel			itemNameLabel;
	public UILabel			scoreLabel;
	public UILabel			facebookLabel;
	/// <summary>
	/// Parent of the rank stars that Open destroys and rebuilds from the filledStar, emptyStar and
	/// inProgressStar templates.
	/// </summary>
	public UITable			starRankTable;
	public GameObject		filledStar;
	public GameObject		emptyStar;
	public GameObject		inProgressStar;
	public GameObject		starParticle;
	public UIButton			replayButton;
	public UILabel			replayCostLabel;
	
	//Private
	private Puzzle				currentPuzzle;
	private Service_CongratsBox congratsSvc = Service.get<Service_CongratsBox>();
	private Service_Scripting	scripting = Service.get<Service_Scripting>();
	
	/// <summary>
	/// Coin shortfall and its diamond price, kept from ReplayClicked until onPurchaseConfirmed so
	/// the purchase spends and grants the amounts shown in the dialog.
	/// </summary>
	private int m_coinsNeeded;
	private int m_diamondCost;
	/// <summary>
	/// Set when the purchase dialog is shown and cleared by a paid replay; onFadeComplete queues
	/// the collections window while it is still set.
	/// </summary>
	private bool m_shouldOpenCollections;
	
	/// <summary>
	/// Placeholder entries that ShowLoaderboard adds to every leaderboard, so the slots have rows
	/// even when there are few real scores.
	/// </summary>
	private List<NeighbourItem> defaultFriends = new List<NeighbourItem>();
	public Texture defaultPortrait;
	#endregion
	
	#region engine callbacks	
	/// <summary>
	/// Reads each slot's current name, texture and score into a placeholder with the id default0,
	/// default1 and so on; with six slots this gives five placeholders.
	/// </summary>
	public override void LocalStart () 
	{
		base.LocalStart();
		for(int i = 0; i < scoreSlots.Length - 1;  i++)
		{
			NeighbourItem ni = new NeighbourItem("default" + i, scoreSlots[i].nameLabel.text, scoreSlots[i].friendImage.material.mainTexture, 
				scoreSlots[i].score);
			defaultFriends.Add(ni);
		}
		
		// The last slot adds no placeholder; only its portrait texture is kept.
		defaultPortrait = scoreSlots[scoreSlots.Length-1].friendImage.mainTexture;
	}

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
		
		// An empty scriptID means there is nothing to run; ReplayClicked clears it so that a
		// replay skips the script.
		if (!string.IsNullOrEmpty(congratsSvc.scriptID))
		{
			scripting.runScript(congratsSvc.scriptID);
		}
		
		// Gui_HOBTallyScreen subscribes to this deactivation and closes itself in response.
		congratsSvc.deactivate();
		
		if (OnClose != null)
		{
			OnClose(this);
		}
		
		// Reached when a purchase dialog was offered and no paid replay followed, for example
		// after the player declined it.
		if (m_shouldOpenCollections)
		{
			Gui_Collections g = GuiManager.current.getGui("collections_window") as Gui_Collections;
			WindowQueue.Instance.Enqueue(g);
			m_shouldOpenCollections = false;
		}
	}
	
	private void ReplayClicked()
	{
		if (null != currentPuzzle)
		{
			// Affordability is tested against currentcoincost, but the shortfall below is measured
			// from basecoincost.
			if (!myProfileManager.currentProfile.HasNCurrency(currentPuzzle.currentcoincost))
			{
				//User does not have enough coins to replay
				//Show Purchase screen
				
				// Calculate '$' cost for replay
				m_coinsNeeded = currentPuzzle.basecoincost - ((int)myProfileManager.currentProfile.NCurrency);
				// The price scales with the missing share of the base cost and is rounded to the
				// nearest diamond. Example: basecoincost 500, 200 coins held and DiamondCost 10
				// give 300 coins needed and 300/500*10 = 6 diamonds.
				m_diamondCost = Mathf.RoundToInt(((float)m_coinsNeeded / (float)currentPuzzle.basecoincost) * (float)currentPuzzle.DiamondCost);
				// A small shortfall can round to zero: 10 of 500 coins at DiamondCost 10 is 0.2,
				// which rounds to 0, so the price is raised to one diamond.
				if (m_diamondCost <= 0)
				{
					m_diamondCost = 1;
				}
				
				Gui_ConfirmPurchaseWindow confirm = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
				if (null != confirm)
				{
					confirm.Open(m_coinsNeeded.ToString() + " " + Localization.Localize("credits"),
								 Localization.Localize("ui_hob_replay_purchasecoins") + " " + m_diamondCost.ToString() + " " + Localization.Localize("cash") + "?",
								 "$" + m_diamondCost.ToString(), GuiManager.current.gameplayGui.InventoryAtlas, "coins_6", onPurchaseConfirmed,
								 Localization.Localize("ui_hob_replay_coinsbutton"));
				}
				
				// This stays set even if the dialog is declined, so closing the window afterwards
				// queues the collections window.
				m_shouldOpenCollections = true;
				
				return;
			}
			
			//SUCCESS: User has enough coins to pay for replay
			myProfileManager.currentProfile.SpendNCurrency(currentPuzzle.currentcoincost);
			m_shouldOpenCollections = false;
			Puzzle.PaymentMethod = Puzzle.EPaymentMethod.COINS;

			SceneTransitionData data = new SceneTransitionData();
			congratsSvc.scriptID = string.Empty;//Clear the script ID so that it doesn't run after the scene reloads
			// Close is started before the scene change is requested; its fade-out and
			// onFadeComplete still run, and by then the script ID is already empty.
			Close ();
			data.secondSceneID = Game.current.currentScene.id;//same scene
			data.instanceID = Game.current.CurrentInstance;//SAME INSTANCE
			data.fadeToBlack = true;
			data.fadeFromBlack = true;
			data.fadeOutMusic = false;//don't fade out the music, we don't want it anymore after the scene, and we'll have to snap the volume anyway in this situation
			data.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
			data.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
			Game.current.currentScene.requestSceneChange(data);
		}
	}
	
	/// <summary>
	/// Callback of the purchase dialog; when the player declines, nothing happens.
	/// </summary>
	private void onPurchaseConfirmed(bool confirmed)
	{
		if (confirmed)
		{
			//Check if the player has enough '$'
			if (myProfileManager.currentProfile.SpendPCurrency((ulong)m_diamondCost))
			{
				myProfileManager.currentProfile.incrementVar("tab_diamonds_hobs", m_diamondCost);
				// Grants exactly the shortfall worked out in ReplayClicked, then re-enters
				// ReplayClicked so the coin check runs again against the new balance.
				myProfileManager.currentProfile.GrantNCurrencyForHOB((ulong)m_coinsNeeded);
				ReplayClicked();
			}
			else
			{
				//Show the shop
				Gui_CurrencyStoreWindow shop = GuiManager.current.getGui("currency_store_window") as Gui_CurrencyStoreWindow;
				shop.openToTab("diamonds");
				//Analytics Event
				Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;
				Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HOBREPLAY;
			}
		}

	}

	#endregion
	
	#region Public methods

	/// <summary>
	/// The window opens and animates in every case, but its contents are refreshed only when a
	/// puzzle is found and the current scene name contains rhog.
	/// </summary>
	public override void Open()
	{
		NGUITools.SetActive(gameObject, true);
		
		//Get current puzzle
		currentPuzzle = myProfileManager.currentProfile.puzzles.getByName(Service_RHog.lastPuzzleInstance);
		//If we're awaiting results and still in the previous scene...
		if ( (null != currentPuzzle) && (Game.current.currentScene.name.Contains("rhog")) )
		{
			// This runs on every open in the rhog scene, and SaveProfile at the end of Open stores
			// the new count.
			currentPuzzle.IncrementNumReplays();
			
			//Populate score
			scoreLabel.text = currentPuzzle.InstanceScore.ToString("#,##0");
			
			//Star bonus/Coins
			if (0 < congratsSvc.stars)
			{
				StarLabel.text = "+" + congratsSvc.stars.ToString();
				RewardStar.color = Color.white;
				NGUITools.SetActive(starParticle, true);
			}
			else
			{
				StarLabel.text = "0";
				RewardStar.color = Color.gray;
				NGUITools.SetActive(starParticle, false);
			}
			
			//Ranking stars
			if (currentPuzzle.RankedPuzzle)
			{
				// Old stars are destroyed first so that reopening the window does not stack new
				// stars on the old ones.
				GCTools.DestroyChildGameObjects(starRankTable.transform);
				// Each star's state depends on its index relative to Ranking. Example: with
				// Ranking 2, stars 0 and 1 are filled, star 2 is partly filled by
				// GetNextRankUpPercentage of the total score, and stars 3 and 4 are empty.
				for (int i = 4; i >= 0; --i)
				{
					if (i == currentPuzzle.Ranking)
					{
						//In progress
						GameObject star = NGUITools.AddChild(starRankTable.gameObject, inProgressStar);
						star.name = i.ToString(); //Name to allow sorting
						Transform fillerSprite = star.transform.FindChild("Filler Sprite");
						fillerSprite.GetComponent<UISprite>().fillAmount = currentPuzzle.GetNextRankUpPercentage(currentPuzzle.Score);
					}
					else if (i <= currentPuzzle.Ranking)
					{
						//Filled
						GameObject star = NGUITools.AddChild(starRankTable.gameObject, filledStar);
						star.name = i.ToString(); //Name to allow sorting
					}
					else if (i > currentPuzzle.Ranking)
					{
						//Empty
						GameObject star = NGUITools.AddChild(starRankTable.gameObject, emptyStar);
						star.name = i.ToString(); //Name to allow sorting
					}
				}
				// Reposition lays out the new children, and the centering component then
				// re-centres them.
				starRankTable.Reposition();
				starRankTable.GetComponent<UI_CenterChildren>().repositionNow = true;
				
				//Replay Cost
				replayCostLabel.text = currentPuzzle.currentcoincost.ToString("#,##0");
				
				//Reward Items
				if (congratsSvc.FoundItems.Count > 0)
				{
					// Only the first item in enumeration order is shown; the dictionary's int
					// values are not read.
					foreach (KeyValuePair<InventoryItem, int> itemPair in congratsSvc.FoundItems)
					{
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

				ShowLoaderboard();
			}
			
			
		}
		
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true, true, null, string.Empty);
		
		GCTools.playTweens(gameObject, 1, true);
		
		myProfileManager.currentProfile.SaveProfile();
	}
	
	
	/// <summary>
	/// Fills up to five slots from the weekly scores for the last puzzle, merged with the
	/// placeholder friends, and hides the slots it does not use.
	/// </summary>
	public void ShowLoaderboard()
	{
		if(FB.IsLoggedIn)
		{
			facebookLabel.text = Localization.Localize("ui_hob_ranked_complete_challenge");
		}
		else
		{
			facebookLabel.text = Localization.Localize("ui_hob_ranked_complete_connect");
		}
		
		List<NeighbourItem> leaderboard = myProfileManager.currentProfile.GetLeaderboardScores
												(Service_RHog.lastPuzzleInstance, NeighbourItem.ScoreType.WEEKLY);
		
		leaderboard.AddRange(defaultFriends);
		leaderboard.Sort
			(
				(ni1, ni2)=>
				{
					// Subtracting ni1's score from ni2's sorts the entries by weekly score,
					// highest first.
					return ni2.GetRhogScore(Service_RHog.lastPuzzleInstance, NeighbourItem.ScoreType.WEEKLY)-
						ni1.GetRhogScore(Service_RHog.lastPuzzleInstance, NeighbourItem.ScoreType.WEEKLY);
				}
			);
		
		int scoreCount = 0;
		// neighbourCount counts every entry visited, skipped ones included, so it gives each shown
		// entry its true place in the sorted list.
		int neighbourCount = 0;
		bool foundSelf = false;
		
		foreach(NeighbourItem ni in leaderboard)
		{
			if(scoreCount >=5)
			{
				break;
			}
			neighbourCount++;
			HighScoreSlot curSlot = scoreSlots[scoreCount];
		
			//If I am in the top 5
			if(ni.NeighbourType == NeighbourItem.ENeighbourType.SELF)
			{
				foundSelf = true;
			}
			else if(scoreCount >= 4)
			{	//Keep the last slot for the player if they are not in the top 5
				if(!foundSelf)
				{
					continue; 
				}
			}
			curSlot.Initialize(ni, neighbourCount);
			scoreCount++;
		}
		
		// Hides slots from scoreCount up to index 4; this covers short lists and the case where
		// the player never appears and slot 4 stays empty.
		if(scoreCount < scoreSlots.Length)
		{
			for(int i = scoreCount; i < 5; i++)
			{
				NGUITools.SetActive(scoreSlots[i].gameObject, false);
			}
		}
	}
	
	public void FacebookClicked()
	{
		if(FB.IsLoggedIn)
		{
			FaceBookWrapper.InviteFriends("leaderboard");
		}
		else
		{
			// LoginComplete is subscribed to the upsell's completion so that a successful login
			// rebuilds the leaderboard.
			Gui_UpsellFacebook.instance.onUpsellComplete += LoginComplete;
			Gui_UpsellFacebook.instance.Open();
		}
	}
	
	public void LoginComplete()
	{
		if(FB.IsLoggedIn)
		{
			StartCoroutine(loadFriendInfo());
		}
	}
	
	/// <summary>
	/// When user info is missing, this shows the blocker and waits one frame at a time until
	/// ParseWrapper reports it; when the info is already present, it rebuilds the leaderboard at
	/// once.
	/// </summary>
	public IEnumerator loadFriendInfo()
	{
		Gui_ActivityBlocker blocker = GuiManager.current.getGui("facebook_blocker") as Gui_ActivityBlocker;
		if(!ParseWrapper.HasUserInfo) 
		{
			blocker.Message = "ui_facebook_blocker_friendinfo";
			blocker.FadeIn();
			while(!ParseWrapper.HasUserInfo) 
			{
				yield return null;
			}
			blocker.FadeOut();
		}
		
		ShowLoaderboard();
	}
	
	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		// Plays tween group 2 backwards and sends onFadeComplete to this object when it finishes;
		// groups 0 and 1 are the opening tweens played in Open.
		GCTools.playTweens(gameObject, 2, false, true, gameObject, "onFadeComplete");
	}
	
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
	
	#endregion
}
