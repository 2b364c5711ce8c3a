using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using System.Linq;

/// <summary>
/// This widget fulfills the requirements of a RHOG game widget. It will look for puzzle instances (RHPuzzleInstances) based on the current puzzle state.
/// 
/// The active instance will then send it's random pool and guaranteed component specifications to the Service, which will then take actions accordingly.
/// Depending on the outcome of the load, this widget holds and manages what items to show, and what items have been found, and checks for victory conditions.
/// 
/// When the puzzle finishes, an info object is sent to whomever (the service, i guess) needs to know it, so that other events can take place.
/// </summary>
public class RHogBase : GhostGameWidget
{
	public Service_RHog rhog = Service.get<Service_RHog>();

	//EACH instance of this widget represents a RHOG scene. This is important,
	//because active puzzle instance will change, and become unique per scene.
	RHPuzzleInstance activeInstance = null;

	public List<RHStack> stacks = new List<RHStack>();
	public List<RHPuzzleInstance> instances = new List<RHPuzzleInstance>();
	public List<object> randomItemPool = new List<object>();

	public List<object> currentItems = new List<object>();	//single items and stacks
	public List<object> foundItems = new List<object>();	//when an object goes here, it's been clicked in the scene
	public List<object> allItems = new List<object>();

	//This GCXmlNode is a reference to the node that created this instance.
	GCXmlNode tmpNode;

	public override void initFromXmlNode(GCXmlNode node)
	{
		this.isClickable = true;
		base.initFromXmlNode(node);

		depth = 0;

		tmpNode = node;
		// This subscription is removed in cleanup.
		rhog.onItemFound += new Service_RHog.ItemHandler(rhog_onItemFound);
		
		// A zero size defaults to the widescreen dimensions.
		if (size.isZero())

			size = new Point2D(Constants.WIDE_SCREEN_WIDTH, Constants.WIDE_SCREEN_HEIGHT);

		/* Loading Stacks becasue they are referenced by items.
		 * This can later be refactored into polymorphic widgets (below)
		 * This will maintain the structure, but the stack will just contain iRHogObjects, and know how
		 * to deal with them internally.
		 */ 
		foreach (GCXmlNode stackNode in node.getChildren("stack"))
		{
			RHStack stack = new RHStack(stackNode);
			stacks.Add(stack);
			
			// Stacks join the pool before the items do. populateStack later pulls stacked items
			// back out, so the pool holds stacks and unstacked items.
			randomItemPool.Add(stack);
			allItems.Add(stack);
		}

		// This must follow the stack loop, because populateStack matches items against the stacks
		// already loaded.
		setupRHogStructures();
	}

	public override void postInit()
	{
		base.postInit();
		
		//When the widget inits, we have to check the potential random pool against
		//the stuff we have already found.
		trimRandomPool();
		
		findInstanceToActivate();

		if (Game.current.gameCamera != null && Game.current.gameCamera.eventReceiverMask.value != 0)
		{
			Game.current.gameCamera.eventReceiverMask.value = 0;
		}
	}

	/// <summary>
	/// Find out which puzzle instance is active, look it up, and then call activateInstances in relation to the instance found.
	/// </summary>

	private void findInstanceToActivate()
	{
		// Only the first instance whose puzzle is active gets activated.
		if (activeInstance == null)
		{
			//The premise of this for loop is that there is a centralized list of
			//puzzle instances, that contains all possible descriptions of all instances
			foreach (RHPuzzleInstance instance in instances)
			{
				//sets up the random item pool, using the instance-specific data
				if (rhog.checkPuzzleActive(instance.id))
				{
					activateInstance(instance);
					break;
				}
				Debug.Log(instance.id + " not started ...");
			}
		}
		else
		{
			Debug.LogError("We have an activeInstance?!?");
		}
	}

	/// <summary>
	/// SuperUtility.
	/// Basically, this builds randomset, it is designed to exclude anything that you've found already
	/// </summary>

	private void trimRandomPool()
	{
		
		foreach(object i in allItems)
		{
			if(foundItems.Contains(i))
			{
				randomItemPool.Remove(i);
			}
			else
			{
				foreach (RHPuzzleInstance instance in instances)
				{
					// Items guaranteed by any instance, not only the active one, are kept out of
					// the random pool.
					if(instance.guaranteedObjects.Contains(getObjectID(i)))
					{
						randomItemPool.Remove(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns an empty string for anything other than an item or a stack.
	/// </summary>
	public static string getObjectID(object o)
	{
		if (o is RHItem)
		{
			return (o as RHItem).id;
		}
		else if (o is RHStack)
		{
			return (o as RHStack).id;
		}
		else
		{
			return string.Empty;
		}
	}

	void rhog_onItemFound(object item)
	{
		// Repeat reports of the same item are ignored.
		if (!foundItems.Contains(item))
		{
			foundItems.Add(item);
			if (allCurrentItemsFound())
			{
				win();
			}
		}
	}

	//Prevent Combos and Combo Boost clicks.
	public override bool mouseDown(Point2D mouseLoc)
	{
		// Clicks reach the scene only while the cursor cooldown is zero.
		if (Gui_Cursor.instance.clickMonitor.coolDownTimer == 0)
		{
			ClickSuccessful = base.mouseDown(mouseLoc);
		}
		// Failed clicks count toward the click monitor unless combo boost is active.
		if (!rhog.ComboBoostActive && !ClickSuccessful)
		{
			Gui_Cursor.instance.clickMonitor.addClick();
		}
		return ClickSuccessful;
	}

	private bool DragActive = false;
	public override void mouseDrag(Vector2 delta)
	{
		base.mouseDrag(delta);
		// Movement over one unit counts as a drag. It resets the click counters and suppresses the
		// misclick on release.
		if (delta.magnitude > 1.0f)
		{
			DragActive = true;
			Gui_Cursor.instance.clickMonitor.resetCounters();
		}
	}

	private bool ClickSuccessful = false;
	public override void mouseUp(Point2D mouseLoc)
	{
		base.mouseUp(mouseLoc);
		// A misclick is reported only for a click that hit nothing and was not a drag.
		if (ClickSuccessful == false && DragActive == false)
		{
			rhog.processMisclick();
		}
		DragActive = false;
	}

	private void win()
	{
		rhog.deactivate();

		// activeInstance is cleared before the instance's win handling runs, so the widget holds
		// no active instance afterward.
		RHPuzzleInstance instance = activeInstance;
		activeInstance = null;
		instance.win();
	}

	private void setupRHogStructures()
	{
		foreach (Widget child in this.children)
		{
			if (child is RHItem)
			{
				randomItemPool.Add(child);
				allItems.Add(child);
			}
		}

		foreach (var itemstack in stacks)
		{
			populateStack(itemstack);
		}

		// Each puzzle child becomes an instance. With none, nothing can ever be activated.
		if (tmpNode != null && tmpNode.hasChild("puzzle"))
		{
			foreach(GCXmlNode node in tmpNode.getChildren("puzzle"))
			{
				RHPuzzleInstance instance = new RHPuzzleInstance(node);
				instances.Add(instance);
			}
		}
		else
		{
			Debug.Log("WHAT THE SCREAMING HELL");
		}
	}

	private void activateInstance(RHPuzzleInstance inst)
	{
		activeInstance = inst;

		// Items are chosen only when the list is empty. Otherwise the existing list is simply
		// re-sorted and sent again.
		if (currentItems.Count == 0)
		{
			foreach (string itemid in inst.guaranteedObjects)
			{
				bool found = true;

				//Check stacks (root only)
				if (stacks.Count > 0)
				{
					foreach (RHStack item in stacks)	//parent stacks
					 
					{
						// A guaranteed ID that matches a stack adds the stack itself.
						if (item.id == itemid)
						{
							currentItems.Add(item);
							found = false;
						}
					}
					// Failing that, an ID that matches an item inside a stack adds its parent
					// stack once.
					if (found)
					{
						foreach (RHStack s in stacks)		//child items
						{
							foreach (RHItem item in s.items)
							{
								if (item.id == itemid)
								{
									if (!currentItems.Contains(s))
									{
										currentItems.Add(s);
									}
									found = false;
								}
							}
						}
					}
				}

				//check singles pool
				if (found && getChild(itemid) != null)
				{
					currentItems.Add(getChild(itemid) as RHItem);
				}
			}

			int pmlvl = myProfileManager.currentProfile.puzzles.getRanking(inst.id);

			//This makes it just click everything, instead of loading random sets
			//I somehow feel this is not the right thing.
			if (inst.randomObjectCount <= 6 && !Constants.ALL_RHOG_ITEMS_MODE)
			{
				inst.randomObjectCount = 6 + pmlvl;	// so, TAKE THIS
			}

			// this ain’t gonna do anything, because games can click past their randomly selected items
			if (inst.randomObjectCount >= randomItemPool.Count)
			{
				inst.randomObjectCount = randomItemPool.Count;
			}

			if (!Constants.ALL_RHOG_ITEMS_MODE)
			{
				
				// Guaranteed items count toward the total. If this is zero or negative, nothing is
				// drawn.
				int reqItemsToFill = inst.randomObjectCount - currentItems.Count;

				// These are difficulty budgets. Ranking 1 gives 4 easy, 3 medium and 0 hard.
				// Ranking 3 gives 4, 4 and 1.
				int numEasy = 4;
				int numMed = Math.Min(2 + pmlvl, numEasy); // capped to numEasy value
				int numHard = Math.Max(pmlvl - 2, 0);

				//Before we would assume we had enough items to fill the bin. 
				//The new onus is on us to not do that.
				//Note that will find duplicated items at this level of comparison.

				List<object> pool = new List<object>(randomItemPool);
				// Each draw removes the item from the copy, so the loop ends when enough items are
				// chosen or the copy runs out. A rejected draw undoes i++ so it doesn't count.
				for (int i = 0; i < reqItemsToFill && pool.Count > 0; i++)
				{
					object o = null;

					int randContainer = GCTools.getRandomInt(0, pool.Count);
					o = pool[randContainer];
					pool.RemoveAt(randContainer);

					int d = 0;

					if (o is RHItem)
					{
						d = (o as RHItem).Difficulty;
					}
					else if (o is RHStack)
					{
						d = (o as RHStack).Difficulty;
					}
					
					switch (d)
					{
					case 1:
						if (currentItems.Contains(o) || numEasy == 0)
						{
							i--;
						}
						else
						{
							currentItems.Add(o);
							numEasy--;
						}
						break;
					case 2:
						if (currentItems.Contains(o) || numMed == 0)
						{
							i--;
						}
						else
						{
							currentItems.Add(o);
							numMed--;
						}
						break;
					case 3:
						if (currentItems.Contains(o) || numHard == 0)
						{
							i--;
						}
						else
						{
							currentItems.Add(o);
							numHard--;
						}
						break;
					
					// Difficulties other than 1 to 3 have no budget.
					default:
						if (currentItems.Contains(o))
						{
							i--;
						}
						else
						{
							currentItems.Add(o);
						}
						break;
					}
				}
			}
			else
			{
				// All-items mode adds the whole random pool on top of the guaranteed items.
				foreach(var o in randomItemPool)
				{
					currentItems.Add(o);
				}
			}
		}

		// The list is sorted before it is handed to the service.
		currentItems.Sort(new RHogItemAlphabetizer());
		rhog.setRHogItems(currentItems, inst.id);
		rhog.setFoundItems(foundItems);
		rhog.activate();
	}

	/// <summary>
	/// An empty list counts as all found.
	/// </summary>
	public bool allCurrentItemsFound()
	{
		foreach (object item in currentItems)
		{
			if (!foundItems.Contains(item))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Populates the stack using the random item pool as the place to pull RHItems from, and then removes that item from the random itempool
	/// </summary>

	private void populateStack(RHStack stack)
	{
		// This iterates over a copy, because removing from randomItemPool during its own foreach
		// would throw.
		foreach (object item in new List<object>(randomItemPool))
		{
			if (item is RHItem)
			{
				RHItem obj = (RHItem)item;
				if (obj.stackID == stack.id)
				{
					randomItemPool.Remove(obj);
					stack.items.Add(obj);
				}
			}
		}
	}
	
	public override void cleanup()
	{
		base.cleanup();
		// removing event handlers to avoid memory leaks and NRC
		try
		{
			rhog.onItemFound -= rhog_onItemFound;
		}
		catch { }
		rhog.deactivate();
		rhog.forgetAll();
		foundItems.Clear();
		currentItems.Clear();
		allItems.Clear();
		randomItemPool.Clear();
	}
}
