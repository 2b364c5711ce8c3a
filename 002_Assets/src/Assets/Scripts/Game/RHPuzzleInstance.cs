/*
 * Holds one puzzle entry read from XML: its id, scripts, the random object count and the item ids
 * it always includes. The constructor resumes a puzzle the profile marks as started, and win()
 * marks it done, saves the profile, rolls loot and passes the results and scriptID to the congrats
 * box.
 */
using UnityEngine;
using System.Collections.Generic;

public class RHPuzzleInstance
{
	public int randomObjectCount;
	public string id;
	public string scriptID, preScriptID;

	public List<string> guaranteedObjects = new List<string>();

	public RHPuzzleInstance(GCXmlNode node)
	{
		id = node.getAttribute("id");

		//Debug ... 
		Puzzle p = myProfileManager.currentProfile.puzzles.getByName(id);

		//Debug shit
		if(p == null)
		{
			Debug.Log("Well, crapola");
		}

		scriptID = node.getAttribute("script");
		preScriptID = node.getAttribute("pre_script");
		// A missing random_set reads as 0, which leaves guaranteedObjects empty.
		randomObjectCount = GCTools.stringToInt(node.getAttribute("random_set", "0"));

		if (Constants.ALL_RHOG_ITEMS_MODE)
		{
			randomObjectCount = 0;	// <- this thing makes the game choose all the items
		}

		int n = 0;
		foreach(GCXmlNode i in node.getChildren("item"))
		{
			// Only the first randomObjectCount item children are kept. With random_set 3 and five
			// items, items one to three are added and the rest are skipped.
			if(n <= randomObjectCount - 1)
			{
				guaranteedObjects.Add(i.text);
				n++;
			}
		}

		if(p != null)
		{
			if(p.status == Puzzle.Status.STARTED)
			{
				Main.SetHOB(id);
				p.Replay();
			}
		}
	}

	internal void win()
	{
		Puzzle p = myProfileManager.currentProfile.puzzles.getByName(id);

		if (p != null)
		{
			if ( p.RankedPuzzle == false )
			    p.status = Puzzle.Status.COMPLETED;

			Service_RHog rhog = Service.get<Service_RHog>();
			Main.FinishHOB(id, p.InstanceScore, rhog.NumFoundItems);

			myProfileManager.currentProfile.SaveProfile();
			
			Service_Loot lootService = Service.get<Service_Loot>();
			string drop;
			// The drop table comes from the rank level the puzzle started at, unless the crate
			// case below replaces it once.
			drop = p.RankLevels[p.StartRanking].Drop;
			if (p.id == "rhog_crate_2" && myProfileManager.currentProfile.getItem("mat_stone").Quantity == 0)
			{
				if (myProfileManager.currentProfile.getVar("_first_crate_play") == 0)
				{
					drop = "rhog_crate_2_0";
					myProfileManager.currentProfile.setVar("_first_crate_play", 1);
				}
			}

			Service_Loot.LootResult result = lootService.Loot(drop);
				
			if(!string.IsNullOrEmpty(preScriptID))
			{
				Service.get<Service_Scripting>().runScript(preScriptID);
			}

			Analytics.HobCompleteEvent(p, result, drop);

			Service_CongratsBox congrats = Service.get<Service_CongratsBox>();
			congrats.scriptID = scriptID;
			congrats.FoundItems = result.Items;
			congrats.NCurrency = result.NCurrency;
			congrats.PCurrency = result.PCurrency;
			congrats.activate();	
		}
	}
}
