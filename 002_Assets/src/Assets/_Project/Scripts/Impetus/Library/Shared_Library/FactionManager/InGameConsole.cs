/*
 * Provides a debug command console. Show activates the console, plays the tween and requests
 * exclusivity, and the tween's finish callback activate clears and focuses the input. Hide plays
 * the tween backwards, and hidden then deactivates the console and drops exclusivity. ParseCommand
 * runs only in debug builds: it lower-cases the entry, strips the input caret, and tests it
 * against a chain of command keywords that act on profile, inventory, scene, puzzle and save
 * state. Most handlers blank myString so later checks cannot match it again, and the console hides
 * after every parse.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameConsole : Gui
	{
	public UITweener tween;
	public UILabel EntryLabel;
	public bool IsVisible;
	
	public void Toggle()
		{
		if(IsVisible)
			{
			Hide();
			}
		else
			{
			Show();
			}
		}
	
	public void Show()
		{
		IsVisible = true;
		NGUITools.SetActive(this.gameObject, true);
		// callWhenFinished names activate as the method to run when the tween finishes, so the
		// input is focused only after the show animation completes.
		tween.callWhenFinished = "activate";
		tween.Play();
		
		Service.get<Service_Exclusivity>().request(this);

		}
	
	public void activate()
		{
		EntryLabel.text = string.Empty;
		EntryLabel.GetComponent<UIInput>().selected = true;
		 
		}
	
	public void Hide()
		{
		// Deactivation and the exclusivity drop wait for hidden, after the reverse tween, so the
		// fade-out plays while the object is still active.
		tween.callWhenFinished = "hidden";
		tween.Play(false);
		}
	
	public void hidden()
		{
		IsVisible = false;
		NGUITools.SetActive(this.gameObject, false);
		Service.get<Service_Exclusivity>().drop(this);
		}
		
	public void ParseCommand()
		{
		// Outside debug builds, or with empty input, nothing is parsed, but the console still
		// hides at the end.
		if(Debug.isDebugBuild && EntryLabel.text != string.Empty)
			{
			string myString = EntryLabel.text;
			
			// make not case sensitive
			myString = myString.ToLower();
			
			// remove the carat input cursor
			myString = myString.Replace (EntryLabel.GetComponent<UIInput> ().caratChar, string.Empty);
			
			// Go Anywhere, Trigger any DB scenes
			if(myString.Contains("changescene "))
				{
				// Everything after the keyword is the scene id passed to DoSceneTransition, such
				// as "town/3" or "3".
				DoSceneTransition(myString.Replace ("changescene ", string.Empty));
				myString = string.Empty;
				}
			
			if(myString.Contains("uuddlrlrbastart"))
				{
				// Grants each item in the profile's inventory list through GiveItem.
				foreach(InventoryItem item in myProfileManager.currentProfile.inventory.items)
					{
					GiveItem(item.name);
					}
				myString = string.Empty;
				}

			if(myString.Contains("uuddlrlrbaselectstart"))
				{
				// Queues each inventory item through FindItem, which rejects items already
				// TO_BE_FOUND or IN_HAND.
				foreach(InventoryItem item in myProfileManager.currentProfile.inventory.items)
					{
					FindItem(item.name);
					}
				myString = string.Empty;
				}
			
			// Do the old SendMessage thing.
			if(myString.Contains("sendmessage "))
				{
				// A trailing space is appended so IndexOf(' ') always finds a separator. For
				// example, "sendmessage player jump" gives the target "player" and the message
				// "jump". Both are already lower-cased at this point.
				myString = myString.Replace ("sendmessage ", string.Empty) + " ";
				
				string targetGameObject = myString.Substring(0, myString.IndexOf(' '));
				
				string targetMessage = myString.Substring(myString.IndexOf(' ') + 1).TrimEnd();
				
				GameObject target = GameObject.Find(targetGameObject);
				
				if(target != null)
					{
					target.SendMessage(targetMessage);
					}
				
				myString = string.Empty;
				}
			
			if(myString.Contains("setvar "))
				{
				myString = myString.Replace ("setvar ", string.Empty) + " ";
				
				// Same split as sendmessage: "setvar gold 5" gives targetVar "gold" and passes the
				// remainder, " 5 ", to GCTools.stringToInt.
				string targetVar = myString.Substring(0, myString.IndexOf(' '));
				
				int value = GCTools.stringToInt(myString.Substring(myString.IndexOf(' ')));
				SetVariable(targetVar, value);
				myString = string.Empty;
				}

			if(myString.Contains("givecoins"))
				{
				myString = myString.Replace ("givecoins ", string.Empty);
				
				int i = GCTools.stringToInt(myString);

				// The parsed int is cast to ulong before the currency is granted.
				myProfileManager.currentProfile.GrantNCurrency((ulong)i);
				myString = string.Empty;
				}

			if(myString.Contains("givediamonds"))
				{
				myString = myString.Replace ("givediamonds ", string.Empty);
				
				int i = GCTools.stringToInt(myString);

				myProfileManager.currentProfile.GrantPCurrency((ulong)i);
				myString = string.Empty;
				}

			if(myString.Contains("givestars"))
				{
				myString = myString.Replace ("givestars ", string.Empty);
				
				int i = GCTools.stringToInt(myString);

				myProfileManager.currentProfile.addRankStars(i);
				myString = string.Empty;
				}
						
			if(myString.Contains("giveitem "))
				{
				myString = myString.Replace ("giveitem ", string.Empty);
				GiveItem(myString);
				myString = string.Empty;
				}
			
			if(myString.Contains("finditem "))
				{
				myString = myString.Replace ("finditem ", string.Empty);
				FindItem(myString);
				myString = string.Empty;
				}
			
			if(myString.Contains("runscript "))
				{
				myString = myString.Replace ("runscript ", string.Empty);
				RunScript(myString);
				myString = string.Empty;
				}
			
			if(myString.Contains("dropitem "))
				{
				myString = myString.Replace ("dropitem ", string.Empty);
				DropItem(myString);
				myString = string.Empty;
				}
			
			if(myString.Contains("beginrhog "))
				{
				myString = myString.Replace ("beginrhog ", string.Empty);
				BeginPuzzle(myString);
				myString = string.Empty;
				}
			
			if(myString.Contains("setobj "))
				{
				myString = myString.Replace ("setobj ", string.Empty) + " ";
				
				string obj = myString.Substring(0, myString.IndexOf(' '));
				
				int value = GCTools.stringToInt(myString.Substring(myString.IndexOf(' ')));
				SetObjective(obj, value);
				myString = string.Empty;
				}			
						
			if (myString.Contains("promo1"))
				{
				// Each of the three promo commands opens the promo window with a premium purchase
				// looked up by ID and 60 as the last argument. Unlike the other handlers, they do
				// not blank myString.
				Gui_PromoWindow promo = GuiManager.current.getGui("promo_window") as Gui_PromoWindow;
				promo.Open("ui_promo_offer", "ui_promo_desc", myProfileManager.currentProfile.inventory.getPremiumPurchaseByID("diamondPromo1"), 60);
				}
			
			if (myString.Contains("promo2"))
				{
				Gui_PromoWindow promo = GuiManager.current.getGui("promo_window") as Gui_PromoWindow;
				promo.Open("ui_promo_offer", "ui_promo_desc", myProfileManager.currentProfile.inventory.getPremiumPurchaseByID("diamondPromo2"), 60);
				}
			
			if (myString.Contains("promo3"))
				{
				Gui_PromoWindow promo = GuiManager.current.getGui("promo_window") as Gui_PromoWindow;
				promo.Open("ui_promo_congrats", "ui_promo_hobs", myProfileManager.currentProfile.inventory.getPremiumPurchaseByID("diamondPromo3"), 60);
				}
			
			if(myString.Contains("clearprefs"))
				{
				PlayerPrefs.DeleteAll();
				Debug.LogWarning("Local Save File Deleted. make sure you exit the game immediately if you dont want it to come back!");
				// Saving is switched off before quitting, as the warning above says, because the
				// deleted data can come back if the game keeps running.
				Main.SavingEnabled = false;
				Application.Quit();
				myString = string.Empty;
				}
			
			if(myString.Contains("deletesave"))
				{
				PlayerPrefs.DeleteAll();
				myProfileManager.currentProfile.DeleteSaveFile();
				Debug.LogWarning("Save File Deleted. Please stop and reload the game for the change to take effect.");
				Main.SavingEnabled = false;
				Application.Quit();
				myString = string.Empty;
				}
			
			if(myString.Contains("load "))
				{
				myString = myString.Replace("load ", string.Empty);
				// Reads the named .sav file from MobileFilePath. Only when it has content is it
				// copied over Pendulum.sav, after which the profile is reset, reloaded with
				// lastSave set to -1, and the ReloadProfile scene is loaded.
				string consolePath = myProfile.MobileFilePath + myString + ".sav";
				string savefile = GCTools.loadFile(consolePath);
				if(!string.IsNullOrEmpty(savefile))
					{
					GCTools.saveFile (myProfile.MobileFilePath + "Pendulum.sav", savefile);
					myProfileManager.ResetProfile();
					
					Dictionary<string, object> data = myProfileManager.currentProfile.GetMobileProfile();
					
					// Make sure Pendulum doesn't try to sync to the website
					data["lastSave"] = -1;
					
					myProfileManager.currentProfile.LoadCurrentProfile(data);
					Application.LoadLevel("ReloadProfile");
					
					PlayerPrefs.DeleteAll();
					Debug.LogWarning("Save File has been overwritten! Please reload the game for the change to take effect.");
					}
				myString = string.Empty;
				}
			
			if(myString.Contains("saveas "))
				{
				myString = myString.Replace("saveas ", string.Empty);
				string consolePath = myProfile.MobileFilePath + myString + ".sav";
				// SaveProfile is called first, then UserObject is serialized with MiniJSON into
				// MobileFilePath plus the given name plus ".sav".
				myProfileManager.currentProfile.SaveProfile();
				GCTools.saveFile(consolePath, MiniJSON.Json.Serialize(myProfileManager.currentProfile.UserObject));
				Debug.LogWarning("Saved current profile as '" + consolePath + "' to disc");
				myString = string.Empty;
				}
			
			// This runs after load, saveas and deletesave have each blanked myString, so only an
			// otherwise unhandled entry containing "save" forces a plain save here.
			if(myString.Contains("save"))
				{
				Debug.LogWarning("forcing Save to disc!");
				Main.CanSave = true;
				myProfileManager.currentProfile.SaveProfile();
				Main.SetSaveData();
				myString = string.Empty;
				}
			
			// Exact match rather than Contains: winds every collection's lastCollectionTime back
			// by 4 hours.
			if(myString == "t")
				{
				foreach(Collection c in Collection.collections)
					{
					c.lastCollectionTime -= new System.TimeSpan(4,0,0);
					}
				myString = string.Empty;
				}
			
			// Exact match: marks the RHog round complete and, when the hint service's skip bar is
			// on, calls skip(true). Each service is used only if it is found.
			if(myString == "r")
				{
				Service_RHog rhog = Service.get<Service_RHog>();
				Service_Hint service = Service.get<Service_Hint>();
				if (rhog != null)
					{
					rhog.SetComplete();
					}
				if (service != null && service.isSkipBarOn())
					{
					service.skip(true);
					}
				myString = string.Empty;
				}			
						
			if (myString.Contains("invalid_session"))
				{
				GCTools.InvalidateSessionWithMessage("Invalidated by console!");
				myString = string.Empty;
				}
			
			// The entry is cleared for every parsed command, including text that matched no
			// keyword.
			EntryLabel.text = string.Empty;
			}
			
		Hide();
		}
	
	private void DoSceneTransition(string sceneid)
		{
		SceneTransitionData data = new SceneTransitionData();
		
		// LastIndexOf splits off the scene part. "town/3" gives instanceID "town" and
		// secondSceneID "town/scene_3", and "a/b/3" gives instance "a/b". Without a slash, "3" is
		// attached to the current instance.
		if (sceneid.Contains("/"))
			{
			data.instanceID = sceneid.Substring(0, sceneid.LastIndexOf("/"));
			data.secondSceneID = data.instanceID + "/scene_" + sceneid.Substring(sceneid.LastIndexOf("/") +1);
			}
		else
			{
			data.instanceID = Game.current.CurrentInstance;
			data.secondSceneID = data.instanceID + "/scene_" + sceneid;
			}
		
		data.fadeToBlack = false;
		data.fadeFromBlack = false;
		data.fadeOutMusic = false;
		data.fadeToColor = GCTools.csvRGBAToColor("0,0,0,0");
		data.fadeFromColor = GCTools.csvRGBAToColor("0,0,0,0");
		
		Game.current.currentScene.requestSceneChange(data);
		}
	
	private void SetVariable(string var, int value)
		{
		Service.get<Service_Variables>().set (var, value);
		}
	
	private void SetObjective(string obj, int value)
		{
		myProfileManager.currentProfile.objectives.activate (obj, value);
		}
	
	private void GiveItem(string itemID)
		{
		myProfileManager.currentProfile.inventory.itemGrabbed (itemID);
		// After the inventory grab, the profile's copy of the item is also passed to
		// Main.SetItemForQuestClientSide.
		Main.SetItemForQuestClientSide( myProfileManager.currentProfile.getItem(itemID) );
		}
	
	private void DropItem(string itemID)
		{
		myProfileManager.currentProfile.inventory.drop (itemID);
		}
	
	private void FindItem(string itemID)
		{
		InventoryItem item = myProfileManager.currentProfile.inventory.getItemByName(itemID);
		
		// Items already TO_BE_FOUND or IN_HAND get the same "does not exist" warning as an unknown
		// name.
		if(item != null && item.Status != ItemStatus.TO_BE_FOUND && item.Status != ItemStatus.IN_HAND)
			{
			List<InventoryItem> newItems = new List<InventoryItem>();
			newItems.Add(item);
			myProfileManager.currentProfile.inventory.newItemsToFind(newItems);
			}
		else
			{
			Debug.LogWarning("InGameConsole> The item '" + itemID + "' does not exist.");
			}
		}
	
	private void RunScript(string script)
		{
		Game.current.currentScene.playScript(script);
		}
	
	private void BeginPuzzle(string id)
		{
		Puzzle p = myProfileManager.currentProfile.puzzles.getByName(id);
		
		// An unknown puzzle id logs an error and does nothing further.
		if (p == null)
			{
			Debug.LogError("Couldn't locate a puzzle named '" + id + "'");
			return;
			}
		
		p.begin();
		}
	}
