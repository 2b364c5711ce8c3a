/*
 * Shows one friend in the gifting bar and opens the gifting window when it is clicked. Initialize
 * copies a NeighbourItem's name and level into the labels and renames the GameObject so that
 * entries sort by level, highest first. Update then polls each frame until the portrait image
 * arrives or its download is flagged as failed. If FB.IsLoggedIn is false on a mobile build, a
 * click opens Gui_UpsellFacebook instead and retries itself from the completion callback.
 */
using UnityEngine;

public class Gui_FriendBarItemTemplate : MonoBehaviour
	{
	
	public UITexture friendPortrait;
	public UILabel friendName;
	public UILabel levelLabel;
	public UILabel failLabel;
	
	private bool initializedImage;
	
	protected NeighbourItem neighbourItem;
	
	public NeighbourItem NeighbourItem
		{
		get { return neighbourItem;}
		}
	 
	/// <summary>
	/// The GameObject name built at the end is int.MaxValue minus the level, then the first name
	/// and ID. A level-10 friend gets 2147483637 and a level-9 friend 2147483638, so an ascending
	/// name sort lists higher levels first.
	/// </summary>
	public void Initialize(Gui_InventoryBar gib, NeighbourItem item)
		{
		neighbourItem = item;
		friendName.text = GCTools.getTruncatedText(friendName, item.FirstName);
		levelLabel.text = item.Level.ToString();
		
		// sort neighbors by level
		name = (int.MaxValue - neighbourItem.Level).ToString() + "_" + item.FirstName + "_" + item.ID;
		}
	
	private void Update()
		{
		// Polling stops once initializedImage latches, either because the portrait was assigned or
		// because WWWfail showed the fail label. The level label below is refreshed every frame
		// regardless.
		if(!initializedImage && neighbourItem != null)
			{
			if(neighbourItem.ProfileImage != null)
				{
				friendPortrait.mainTexture = neighbourItem.ProfileImage;
				initializedImage = true;
				}
				
			if (neighbourItem.WWWfail)
				{
				NGUITools.SetActive(failLabel.gameObject, true);
				initializedImage = true;
				}
			}
		
		if (neighbourItem != null)
			{
			levelLabel.text = neighbourItem.Level.ToString();
			}
		}
	
	void button_onClick()
		{
		// The selection is cleared first, so only PLAYING or NEIGHBOUR entries leave a
		// SelectedFriend for the gifting window. SELF does nothing, and DEFAULT opens the window
		// with no friend selected.
		NeighbourItem.SelectedFriend = null;
		
		if(FB.IsLoggedIn || !Main.IsMobile)
			{
			if(neighbourItem.NeighbourType == NeighbourItem.ENeighbourType.SELF)
				{
				}
			else if(neighbourItem.NeighbourType == NeighbourItem.ENeighbourType.DEFAULT)
				{
				((Gui_GiftingWindow)GuiManager.current.getGui("gifting_window")).Open();
				}
			else if(neighbourItem.NeighbourType == global::NeighbourItem.ENeighbourType.PLAYING || neighbourItem.NeighbourType == global::NeighbourItem.ENeighbourType.NEIGHBOUR)
				{
				NeighbourItem.SelectedFriend = neighbourItem;
				((Gui_GiftingWindow)GuiManager.current.getGui("gifting_window")).Open();
				}
			// If friend doesn't play game we don't allow gifting
			}
		else
			{
			Gui_UpsellFacebook.instance.onUpsellComplete += upsellComplete;
			Gui_UpsellFacebook.instance.Open();
			}

		}
	
	private void upsellComplete()
		{
		// Re-enters button_onClick only after a login, so a dismissed upsell ends here.
		if(FB.IsLoggedIn)
			{
			button_onClick();
			}
		}
	}
