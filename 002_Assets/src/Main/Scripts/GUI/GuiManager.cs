/*
 * Keeps the registry of Gui objects, found by id, and stores the help box and gameplay GUI as they
 * register. It also drives a full-screen darkener sprite and settles dragged inventory items after
 * a drop through the shared Gui_Dragger. Constructing it sets GuiManager.current and tries to find
 * the darkener; Game creates one on each fresh start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager 
{

	internal UISprite masterDarkener;
	private Color _masterDarkness = new Color(0,0,0,0);
	/// <summary>
	/// Setting a colour stores it, finds the darkener lazily if it is still missing, and tints it.
	/// The sprite is active only when alpha is above 0, so alpha 0 hides it.
	/// </summary>
	public Color masterDarkness
	{
		get
		{
			return _masterDarkness;
		}
		set 
		{
			_masterDarkness = value;

			if(masterDarkener == null)
			{
				initMasterDarkness();
			}

			if(masterDarkener != null)
			{
				masterDarkener.color = value;
				NGUITools.SetActive(masterDarkener.gameObject, value.a > 0.0f);
			}
		}
	}

	public List<Gui> allGuis = new List<Gui>();
	public static GuiManager current;
	public Gui_Gameplay gameplayGui;

	public Gui_Dragger Dragger
	{
		get
		{
			return Gui_Dragger.instance;
		}
	}
	public Gui_HelpBox helpBox;

	public Game game;
	public VoidEvent onMovieCompleted;

	Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public GuiManager(Game parentGame)
	{
		current = this;
		game = parentGame;
		initMasterDarkness();
	}

	private void initMasterDarkness()
	{
		if (GUIController.instance != null)
		{
			Gui guiMasterDark = getGui("full_screen_darkener");
			
			if(guiMasterDark != null)
			{
				masterDarkener = guiMasterDark.GetComponent<UISprite>();
			}
		}
	}

	public InventoryItem getItemInHand()
	{
		if(Dragger != null && Dragger.Item != null)
		{
			return Dragger.Item;
		}
		
		return null;
	}

	public Gui getGui(string id)
	{
		return getGuiSafe(id, true);
	}

	/// <summary>
	/// Linear search returning the first registered gui with a matching id; null entries are
	/// skipped, and a miss is logged when logWarning is set.
	/// </summary>
	public Gui getGuiSafe(string id, bool logWarning)
	{
		foreach(Gui g in allGuis)
		{
			if(g != null && g.id == id)
			{
				return g;
			}
		}

		if(logWarning) Debug.Log("Unable to find gui '"+id+"'");

		return null;
	}

	public bool hasGui(string id)
	{
		foreach(Gui g in allGuis)
		{
			if(g != null && g.id == id)
			{
				return true;
			}
		}
		
		return false;
	}

	internal void showMovie(string movieID)
	{
	}

	private void movieCompleted()
	{
		if(onMovieCompleted != null)
		{
			onMovieCompleted();
		}
	}

	/// <summary>
	/// Settles the dragged item after a drop. Non-UTILIZE items are consumed on success: the help
	/// box is told, the inventory slot's HidingObject flag is cleared and the dragger is emptied.
	/// On failure, Dragger.drop() is called. UTILIZE items stay in the dragger on success and are
	/// dropped only on failure.
	/// </summary>
	internal void notifyItemUsed(bool success)
	{
		if(Dragger != null && Dragger.Item != null)
		{
			if(Dragger.Item.usage != ItemUsage.UTILIZE)
			{
				if(success)
				{

					helpBox.onItemUsed();
					GameObject item = (current.getGui("inventory") as Gui_InventoryBar).GetItem(Dragger.Item.name);
					if(item != null)
					{
						Gui_InventoryBarItemTemplate template = item.GetComponent<Gui_InventoryBarItemTemplate>();
						
						if(template != null)
						{
							template.HidingObject = false;
						}
					}
					Dragger.empty();
				}
				else
				{
					Dragger.drop();
				}
			}
			else
			{
				if(!success)
				{
					Dragger.drop();
				}
			}
		}
	}

	public void emptyDragger()
	{
		if(Dragger != null)
		{
			Dragger.empty();
		}
	}

	/// <summary>
	/// Adds each gui once. A later help box or gameplay GUI replaces the stored reference, and
	/// registering a gameplay GUI makes Main's object UICamera's fall-through target for events
	/// that hit nothing else.
	/// </summary>
	public void RegisterGui(Gui newGui)
	{
		if(!allGuis.Contains(newGui))
		{
			allGuis.Add(newGui);
			if(newGui as Gui_HelpBox)
			{
				helpBox = newGui as Gui_HelpBox;
			}
			if(newGui as Gui_Gameplay)
			{
				Debug.Log("gameplayGui");
				gameplayGui = newGui as Gui_Gameplay;
				
				UICamera.fallThrough = Main.instance.gameObject;
			}
		}
	}
}
