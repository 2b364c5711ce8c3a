using UnityEngine;

/// <summary>
/// Class to show the rhog bar gui object that contains information such as combo boost info and found items/total items.
/// Information for sprites and labels is obtained from Service_RHog. 
/// </summary>
public class Gui_RHogBar : Gui
{

	private bool tutorialHintAvailable = false;

	// Labels to update with rhog scores
	public UILabel itemsFoundLabel;
	public UILabel itemsTotalLabel;
	public UILabel scoreLabel;

	// Combo boost labels/sprites
	public UILabel comboLabel;
	public UISprite comboFillBar;
	public UISprite previewHint;
	public GameObject barCollider;

	// Hint Quantity
	public UIButton ComboHintButton;
	public UILabel numCombo;
	
	public UIButton RadarHintButton;
	public UILabel numRadar;
	
	public UIButton GlassHintButton;
	public UILabel numGlass;
	
	public UIButton BombHintButton;
	public UILabel numBomb;
	
	//Over clicking
	public GameObject BoostBarEffect;
	public OverclickEffect overclickEffect;
	
	// Services
	private Service_RHog rhog = Service.get<Service_RHog>();
	private string hintReminderID;
	
	private Point2D defaultShadowSize;

	// Registered Labels
	public System.Collections.Generic.List<UIRHogLabel> registeredLabels = new System.Collections.Generic.List<UIRHogLabel>();

	/// <summary>
	/// Only show the bar for RHobs, otherwise hide it.
	/// </summary>
	public void ShowBarForRHob(bool show)
	{
		NGUITools.SetActive(gameObject, show);
	}

	protected override void localUpdate()
	{
		base.localUpdate();
		bool activeInScene = false;
		// The whole update is skipped unless the current scene name contains "rhog_".
		if (Game.current != null && Game.current.currentScene != null && Game.current.currentScene.name.Contains("rhog_"))
		{
			activeInScene = true;
		}

		// Only do anything if in an rhog scene
		if (activeInScene)
		{
			// Activate the registered labels if not active in hierarchy yet
			if (!registeredLabels[0].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[0].gameObject, true);
			}
			if (!registeredLabels[1].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[1].gameObject, true);
			}
			if (!registeredLabels[2].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[2].gameObject, true);
			}
			if (!registeredLabels[3].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[3].gameObject, true);
			}
			if (!registeredLabels[4].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[4].gameObject, true);
			}
			if (!registeredLabels[5].gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(registeredLabels[5].gameObject, true);
			}

			float comboMeter = 0f;
			int currentLevelRequired = 0;
			int currentComboNumber = 0;

			// Get the current combo values
			rhog.getCurrentComboMeter(ref comboMeter, ref currentLevelRequired, ref currentComboNumber);

			// Make sure to turn off the preview inspect if active
			if (previewHint != null)
			{
				// Setting the field to null hides the preview only once; after that it is never
				// touched again.
				previewHint.alpha = 0f;
				previewHint = null;
			}

			// SET TOTAL ITEMS TO FIND LABEL
			if (itemsTotalLabel != null)
			{
				// The total is the remaining plus the found items, so 7 left and 3 found shows 10.
				int numItems = rhog.NumItemsToFind + rhog.NumFoundItems;
				itemsTotalLabel.text = numItems.ToString();
			}

			// SET ITEMS FOUND LABEL
			if (itemsFoundLabel != null)
			{
				itemsFoundLabel.text = rhog.NumFoundItems.ToString();
			}

			// SET SCORE LABEL
			if (scoreLabel != null)
			{
				scoreLabel.text = rhog.getRHogScore().ToString("#,##0");
			}

				
			// HINT_COMBO ITEM
			if (ComboHintButton != null)
			{
				// getItem results are used without a null check, so the profile must hold all four
				// hint items.
				InventoryItem comboItem = myProfileManager.currentProfile.getItem("obj_combo_hint");
				if (Service.get<Service_Hint>().HintActive)
				{
					ComboHintButton.enabled = false;
				}
				else
				{
					ComboHintButton.enabled = true;
				}

				numCombo.text = comboItem.Quantity.ToString();
			}
				
			// HINT_RADAR ITEM
			if (RadarHintButton != null)
			{
				InventoryItem radarItem = myProfileManager.currentProfile.getItem("obj_radar_hint");
				numRadar.text = radarItem.Quantity.ToString();
			}
				
			// HINT_BOMBS ITEM
			if (BombHintButton != null)
			{
				InventoryItem bombItem = myProfileManager.currentProfile.getItem("obj_bomb_hint");
				numBomb.text = bombItem.Quantity.ToString();
			}
				
			// HINT_MAGNIFY ITEM
			if (GlassHintButton != null)
			{
				InventoryItem hintItem = myProfileManager.currentProfile.getItem("obj_spyglass_hint");
				int totalGlass = hintItem.Quantity;
				// An unused tutorial hint counts as one extra spyglass, so 2 owned plus the
				// tutorial hint shows 3.
				if (tutorialHintAvailable)
				{
					totalGlass++;
				}
				numGlass.text = totalGlass.ToString();
			}

			// Update combo 
			if (rhog.isActive)
			{
				comboFillBar.fillAmount = comboMeter;
				comboLabel.text = currentLevelRequired.ToString();

				// Activate combo and disable barcollider
				if (barCollider != null && NGUITools.GetActive(barCollider))
				{
					NGUITools.SetActive(barCollider, false);
				}
			}
			else // enable the bar collider and stop the boost effect
			{
				if (barCollider != null && !NGUITools.GetActive(barCollider))
				{
					NGUITools.SetActive(barCollider, true);
				}

				if (BoostBarEffect != null && BoostBarEffect.particleSystem.isPlaying)
				{
					BoostBarEffect.particleSystem.Stop(true);
				}
				return;
			}
		}
	}

	#region functions/events

	/// <summary>
	/// Clicks are ignored while a hint is active. If no combo hint can be used, the shop opens on
	/// that item.
	/// </summary>
	public void comboButton_onMouseClick()
	{
		string itemStr = "obj_combo_hint";

		Service_Hint hintService = Service.get<Service_Hint>();
		if (hintService.HintActive)
		{
			return;
		}

		if (myProfileManager.currentProfile.canUsePowerUp(itemStr))
		{
			myProfileManager.currentProfile.attemptPowerUpUse(itemStr);
			BoostBarEffect.particleSystem.Play(true);

		}
		// Give the player the ability to just buy it since they are in need.
		else
		{		
			openHintShop(itemStr);
		}
	}
	
	public void radarButton_onMouseClick()
	{
		string itemStr = "obj_radar_hint";

		if (myProfileManager.currentProfile.canUsePowerUp(itemStr))
		{
			myProfileManager.currentProfile.attemptPowerUpUse(itemStr);
		}
		// Give the player the ability to just buy it since they are in need.
		else
		{		
			openHintShop(itemStr);
		}
	}

	public void bombButton_onMouseClick()
	{
		string itemStr = "obj_bomb_hint";
		
		if (myProfileManager.currentProfile.canUsePowerUp(itemStr))
		{
			myProfileManager.currentProfile.attemptPowerUpUse(itemStr);
		}
		// Give the player the ability to just buy it since they are in need.
		else
		{		
			openHintShop(itemStr);
		}
	}

	/// <summary>
	/// Owned spyglasses are used first. The one-time tutorial hint is spent only when none can be
	/// used, and after that the shop opens.
	/// </summary>
	public void hintButton_onMouseClick()
	{
		string itemStr = "obj_spyglass_hint";

		if (myProfileManager.currentProfile.canUsePowerUp(itemStr))
		{
			myProfileManager.currentProfile.attemptPowerUpUse(itemStr);
		}
		else if (tutorialHintAvailable)
		{
			Service.get<Service_Hint>().UseRHogInstantHint();
			tutorialHintAvailable = false;
		}
		// Give the player the ability to just buy it since they are in need.
		else
		{		
			openHintShop(itemStr);
		}
	}

	public void openHintShop(string itemStr)
	{
		// The rhog is paused before the shop opens; nothing in this class unpauses it.
		Service.get<Service_RHog>().Paused = true;
		((Gui_ShopWindow)GuiManager.current.getGui("hobshop")).openToItem(itemStr);
	}

	public void GiveTutorialHint()
	{
		tutorialHintAvailable = true;
	}
	#endregion
}
