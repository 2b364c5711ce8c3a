/*
 * Shows a confirmation window for a ranked hidden-object scene and then charges coins and starts
 * the scene. The window lists the title, preview, high score, reward tiers locked or unlocked by
 * the puzzle's ranking, and a five-star rank display. The three-argument Open stores the puzzle,
 * scene and optional script IDs and pushes the window onto WindowQueue; the parameterless Open
 * reads those stored IDs, so they must be set first. Play builds a scene transition and keeps it
 * in a field, and the fade tween started by Close later calls onFadeComplete, which requests the
 * scene change and clears the field. When coins run short, Play offers a diamond purchase whose
 * confirmation callback grants the coins and calls Play again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the gui screen that loads up when you click a ranked hob.
/// </summary>
class Gui_HobRankedConfirmationWindow : GuiWindow
{
	#region Member Properties
	public UILabel hobTitle;
	public UITexture hobPreviewTexture;
	public UIButton closeButton;
	public UILabel playCoinButtonLabel;
	public UILabel highScoreLabel;
	public UITable epicTable, rareTable, commonTable, starRankTable;
	public UIAtlas lootAtlas;
	public GameObject filledStar, emptyStar, inProgressStar;
	// private members:
	private string PuzzleID = string.Empty;
	private string SceneID = string.Empty;
	private string ScriptID = string.Empty;
	private int m_coinsNeeded;
	private int m_diamondCost;
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	private SceneTransitionData transition;

	#endregion

	#region Private Methods

	private void InitializeCostLabels(Puzzle puzzle)
	{
		// Formats with thousands separators, e.g. a cost of 1500 shows as "1,500".
		playCoinButtonLabel.text = puzzle.currentcoincost.ToString("#,##0");
	}

	public void Open(string puzzleID, string scene)
	{
		Open(puzzleID, scene, string.Empty);
	}

	public void Open(string puzzleID, string scene, string script)
	{
		// These IDs are read later by the parameterless Open and by Play, so they must be stored
		// before the window is pushed.
		PuzzleID = puzzleID;
		SceneID = scene;
		ScriptID = script;

		WindowQueue.Instance.Push(this);
	}

	private void onFadeComplete()
	{
		// Runs when the closing tween ends, because Close names this method as the tween callback;
		// it undoes the activation, exclusivity request and script pause that Open set up.
		NGUITools.SetActive(gameObject, false);
		exclusivity.drop(this);
		Game.current.PauseScripts = false;
		if (OnClose != null)
		{
			OnClose(this);
		}
		if (transition != null)
		{
			// The stored transition is applied only here, after the fade out finishes; clearing it
			// afterwards lets Play run again.
			Game.current.currentScene.requestSceneChange(transition);
			transition = null;
		}
	}

	private void PlayWithCoinsClicked()
	{
		Puzzle.PaymentMethod = Puzzle.EPaymentMethod.COINS;

		Play(false, true);
	}

	private void Play(bool payEnergy, bool payCoins)
	{
		// If a transition is active, a hob is being played so we should not play another
		if (transition != null)
		{
			return;
		}

		Puzzle puzzleObj2 = myProfileManager.currentProfile.puzzles.getByName(PuzzleID);
		if (puzzleObj2 != null)
		{
			// If the balance can't cover the current coin cost, the method ends after either a
			// one-time redirect or a purchase offer, without charging or starting the scene.
			if (!myProfileManager.currentProfile.HasNCurrency(puzzleObj2.currentcoincost))
			{
				// The profile flag "_first_out_of_coins" makes the collections window appear only
				// on the first shortfall; every later shortfall gets the purchase offer.
				if (myProfileManager.currentProfile.getVar("_first_out_of_coins") == 0)
				{
					((Gui_Collections)GuiManager.current.getGui("collections_window")).openMenu();
					myProfileManager.currentProfile.setVar("_first_out_of_coins", 1);
					Close();
				}
				else
				{
					// Diamond price is the missing share of the coin cost scaled to the puzzle's
					// DiamondCost, e.g. cost 1000, balance 250, DiamondCost 12: 750 coins missing,
					// 0.75 × 12 = 9 diamonds.
					m_coinsNeeded = puzzleObj2.currentcoincost - (int)myProfileManager.currentProfile.NCurrency;
					m_diamondCost = Mathf.RoundToInt(((float)m_coinsNeeded / (float)puzzleObj2.currentcoincost) * puzzleObj2.DiamondCost);
					// A tiny shortfall can round to zero, so the price is floored at one diamond.
					if (m_diamondCost <= 0)
					{
						m_diamondCost = 1;
					}

					Gui_ConfirmPurchaseWindow confirmWindow = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
					if (confirmWindow != null)
					{
						// onPurchaseConfirmed reads m_coinsNeeded and m_diamondCost, so those
						// fields must still hold this calculation when the player answers.
						confirmWindow.Open(m_coinsNeeded + " " + Localization.Localize("credits"),
							Localization.Localize("ui_hob_replay_purchasecoins") + " " + m_diamondCost + " " + Localization.Localize("cash") + "?",
							"$" + m_diamondCost,
							GuiManager.current.gameplayGui.InventoryAtlas,
							"coins_6",
							onPurchaseConfirmed,
							Localization.Localize("ui_hob_replay_coinsbutton"));
					}
				}
				return;
			}
			// Coins are skipped only for the puzzle "rhog_crate_2" when its cost is zero; every
			// other case spends the current coin cost.
			if (puzzleObj2.id != "rhog_crate_2" || puzzleObj2.currentcoincost != 0)
			{
				myProfileManager.currentProfile.SpendNCurrency(puzzleObj2.currentcoincost);
			}

			SceneTransitionData transitionData = new SceneTransitionData();
			// A scene given as "instance/name" splits at the last slash, e.g. "a/b/c" gives
			// instance "a/b" and scene "a/b/scene_c"; a bare name uses the game's current
			// instance.
			if (SceneID.Contains("/"))
			{
				transitionData.instanceID = SceneID.Substring(0, SceneID.LastIndexOf("/"));
				transitionData.secondSceneID = transitionData.instanceID + "/scene_" + SceneID.Substring(SceneID.LastIndexOf("/") + 1);
			}
			else // just a scene name
			{
				transitionData.instanceID = Game.current.CurrentInstance;
				transitionData.secondSceneID = transitionData.instanceID + "/scene_" + SceneID;
			}
			
			transitionData.fadeToBlack = true;
			transitionData.fadeFromBlack = true;
			transitionData.fadeOutMusic = true;
			transitionData.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
			transitionData.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
			// Storing the transition instead of requesting it now defers the scene change to
			// onFadeComplete and makes further Play calls return early until then.
			transition = transitionData;
				
			
			// Close only starts the fade tween; the map is closed and the script run right away,
			// before the fade ends.
			Close();
			((Gui_MapScreen)GuiManager.current.getGui("map")).closeMap();
			if (!string.IsNullOrEmpty(ScriptID))
			{
				Service.get<Service_Scripting>().runScript(ScriptID);
			}
		}
	}

	private void onPurchaseConfirmed(bool confirmed)
	{
		if (confirmed)
		{
			// If spending the diamonds fails, the diamond tab of the currency store opens instead
			// and the analytics purchase type and location are set.
			if (myProfileManager.currentProfile.SpendPCurrency((ulong)m_diamondCost))
			{
				myProfileManager.currentProfile.incrementVar("tab_diamonds_hobs", m_diamondCost);
				// The coins granted equal the computed shortfall, then Play repeats the balance
				// check with the new total.
				myProfileManager.currentProfile.GrantNCurrencyForHOB((ulong)m_coinsNeeded);
				Play(false, true);
			}
			else
			{
				((Gui_CurrencyStoreWindow)GuiManager.current.getGui("currency_store_window")).openToTab("diamonds");
				Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;
				Analytics.PurchaseLocation = Analytics.EPurchaseLocation.HOB;
			}
		}
	}
	#endregion
	#region Public Methods

	public override void Open()
	{
		NGUITools.SetActive(gameObject, true);

		// Content is filled only when the puzzle exists and the scene ID contains "rhog";
		// otherwise the window still opens with whatever its widgets held before.
		Puzzle puzzleObj = myProfileManager.currentProfile.puzzles.getByName(PuzzleID);
		if (puzzleObj != null && SceneID.Contains("rhog"))
		{
			hobTitle.text = Localization.Localize(puzzleObj.Name);
			puzzleObj.ResetNumReplays();
			InitializeCostLabels(puzzleObj);
			hobPreviewTexture.mainTexture = TextureManager.loadTexture("data/images/" + puzzleObj.ImageID);
			
			highScoreLabel.text = Localization.Localize("ui_hob_ranked_confirm_highscore") + " " + myProfileManager.currentProfile.GetHighScore(PuzzleID).ToString("#,##0");
			
			// Old reward icons are destroyed before new ones are added, so reopening the window
			// does not stack duplicates.
			GCTools.DestroyChildGameObjects(epicTable.transform);
			GCTools.DestroyChildGameObjects(rareTable.transform);
			GCTools.DestroyChildGameObjects(commonTable.transform);
			
			int counter = -1;
			foreach (KeyValuePair<string, string> pair in puzzleObj.RewardItems)
			{
				switch (pair.Key)
				{
					case "epic":
						foreach (string epicName in GCTools.csvToStringList(pair.Value))
						{
							UISprite cSprite;

							// Epic rewards need ranking 4; below that each shows the darkened
							// "hint_1" sprite with a tooltip naming rank 4 and a collider added to
							// the sprite.
							if (puzzleObj.Ranking >= 4)
							{
								cSprite = NGUITools.AddSprite(epicTable.gameObject, lootAtlas, epicName);
							}
							else
							{
								cSprite = NGUITools.AddSprite(epicTable.gameObject, lootAtlas, "hint_1");
								cSprite.color = new Color(0.125f, 0.125f, 0.125f);
								cSprite.gameObject.AddComponent<UIButtonTooltip>().TooltipText = Localization.Localize("ui_hob_ranked_confirm_unlockatrank") + " 4";
								NGUITools.AddWidgetCollider(cSprite.gameObject);
							}
							GCTools.ScaleSprite(cSprite, new Vector3(80f, 80f, 1f), true);
						}
						break;
					case "rare":

						// Each rare reward needs one rank more than the previous, starting at 2:
						// with ranking 3, the first two show and the third is locked at rank 4.
						counter = 2;
						foreach (string rareName in GCTools.csvToStringList(pair.Value))
						{
							UISprite cSprite;
							if (puzzleObj.Ranking >= counter)
							{
								cSprite = NGUITools.AddSprite(rareTable.gameObject, lootAtlas, rareName);
							}
							else
							{
								cSprite = NGUITools.AddSprite(rareTable.gameObject, lootAtlas, "hint_1");
								cSprite.color = new Color(0.125f, 0.125f, 0.125f);
								cSprite.gameObject.AddComponent<UIButtonTooltip>().TooltipText = Localization.Localize("ui_hob_ranked_confirm_unlockatrank") + " " + counter;
								NGUITools.AddWidgetCollider(cSprite.gameObject);
							}
							
							GCTools.ScaleSprite(cSprite, new Vector3(80f, 80f, 1f), true);
							
							// Rename to keep it in order:
							cSprite.name = counter + cSprite.name;
							
							counter++;
						}
						break;
					case "common":

						// The counter goes -1, 0, 1 and then stays at 1, so the first common
						// reward shows at ranking -1 or more, the second needs 0, and all later
						// ones need 1; a locked item leaves the counter unchanged, so every item
						// after it is locked too.
						counter = -1;
						foreach (string commonName in GCTools.csvToStringList(pair.Value))
						{
							UISprite cSprite;
							if (counter <= puzzleObj.Ranking)
							{
								cSprite = NGUITools.AddSprite(commonTable.gameObject, lootAtlas, commonName);

								if (counter < 1)
								{
									counter ++;
								}
							}
							else
							{
								cSprite = NGUITools.AddSprite(commonTable.gameObject, lootAtlas, "hint_1");
								cSprite.color = new Color(0.125f, 0.125f, 0.125f);
								cSprite.gameObject.AddComponent<UIButtonTooltip>().TooltipText = Localization.Localize("ui_hob_ranked_confirm_unlockatrank") + " " + counter;
								NGUITools.AddWidgetCollider(cSprite.gameObject);
							}
							
							GCTools.ScaleSprite(cSprite, new Vector3(64f, 64f, 1f), true);
							
							// Rename to keep it in order:
							cSprite.name = counter + cSprite.name;
						}
						break;
				}
			}

			// Tables are repositioned only after all children exist, and each table's
			// UI_CenterChildren is flagged to recenter.
			epicTable.Reposition();
			epicTable.GetComponent<UI_CenterChildren>().repositionNow = true;
			rareTable.Reposition();
			rareTable.GetComponent<UI_CenterChildren>().repositionNow = true;
			commonTable.Reposition();
			commonTable.GetComponent<UI_CenterChildren>().repositionNow = true;


			// Setup up the star rankings:
			GCTools.DestroyChildGameObjects(starRankTable.transform);
			
			// Builds five stars named 4 down to 0: the one at the current ranking is partly filled
			// with progress toward the next rank, lower ones are full, higher ones empty; e.g.
			// ranking 2 gives empty 4 and 3, partial 2, full 1 and 0, and a ranking above 4 makes
			// all five full.
			for (int i = 4; i >= 0; i--)
			{
				if (i == puzzleObj.Ranking)
				{
					GameObject inProgress = NGUITools.AddChild(starRankTable.gameObject, inProgressStar);
					inProgress.name = i.ToString();
					Transform child = inProgress.transform.FindChild("Filler Sprite");
					child.GetComponent<UISprite>().fillAmount = puzzleObj.GetNextRankUpPercentage(puzzleObj.Score);
				}
				else if (i <= puzzleObj.Ranking)
				{
					GameObject full = NGUITools.AddChild(starRankTable.gameObject, filledStar);
					full.name = i.ToString();
				}
				else if (i > puzzleObj.Ranking)
				{
					GameObject empty = NGUITools.AddChild(starRankTable.gameObject, emptyStar);
					empty.name = i.ToString();
				}
			}

			starRankTable.Reposition();
			starRankTable.GetComponent<UI_CenterChildren>().repositionNow = true;

			if (myProfileManager.currentProfile.TutorialMode)
			{
				closeButton.isEnabled = false;
			}
			else
			{
				closeButton.isEnabled = true;
			}
		}
		
		// These steps run whether or not the puzzle was found; onFadeComplete reverses the
		// exclusivity request and the script pause.
		exclusivity.request(this);
		Game.current.PauseScripts = true;
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true, false, null, string.Empty);
		UIDarkener.Instance.Show(gameObject, 0);
	}

	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		// The tween calls onFadeComplete on this gameObject when it finishes, which is when the
		// window is hidden and any pending scene change starts.
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}

	public override void Enqueue(System.Collections.Generic.Dictionary<string, string> parameters)
	{
	}

	#endregion
}
