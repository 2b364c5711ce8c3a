/*
 * Fills one row of the ranked heroic-challenge leaderboard from a NeighbourItem and handles the
 * row's add-friend and share buttons. Initialize shows the row and picks a localized self name or
 * the truncated first name. It uses the friend's profile image, falling back to the parent
 * window's defaultPortrait. It then chooses between a weekly score and an invite prompt according
 * to neighbour type. When parentWindow is not assigned, it is looked up from GuiManager as needed,
 * and the click handlers use it to route players without FB.IsLoggedIn into its FacebookClicked
 * flow.
 */
using UnityEngine;

public class HighScoreSlot : MonoBehaviour
	{
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UILabel rankLabel;
	public UIButton shareButton;
	public UIButton addButton;
	public UITexture friendImage;
	public int score;
	public Gui_HOBRankedCompleteWindow parentWindow;
	
	private NeighbourItem m_friend;
	
	public void Initialize(NeighbourItem friend, int rank)
		{
		NGUITools.SetActive(this.gameObject, true);
		
		// A null friend leaves the row active but keeps whatever text and image it already had.
		if (friend != null)
			{
			m_friend = friend;
			
			if(friend.NeighbourType == NeighbourItem.ENeighbourType.SELF)
				{
				nameLabel.text = Localization.Localize("ui_hob_ranked_complete_self");
				}
			else
				{
				nameLabel.text = GCTools.getTruncatedText(nameLabel, friend.FirstName);
				}
			
			
			if (friend.ProfileImage != null)
				{
				friendImage.mainTexture = friend.ProfileImage;
				}
			else
				{
				if (parentWindow == null)
					{
					parentWindow = GuiManager.current.getGui("hob_ranked_complete") as Gui_HOBRankedCompleteWindow;
					}
				if (parentWindow != null)
					{
					friendImage.mainTexture = parentWindow.defaultPortrait;
					}
				}
			
			
			if(friend.NeighbourType == NeighbourItem.ENeighbourType.SELF)
				{
				// Weekly score for the last played puzzle, formatted with group separators, so
				// 1234567 becomes 1,234,567 under a culture that uses commas.
				scoreLabel.text = friend.GetRhogScore(Service_RHog.lastPuzzleInstance, NeighbourItem.ScoreType.WEEKLY).ToString("#,##0");
				NGUITools.SetActive(addButton.gameObject, false);
				
				
				}			
			else if(friend.NeighbourType == NeighbourItem.ENeighbourType.NOTPLAYING || friend.NeighbourType == NeighbourItem.ENeighbourType.INVITE)
				{
				scoreLabel.text = Localization.Localize("ui_hob_replay_invite");
				NGUITools.SetActive(addButton.gameObject, true);
				}
			else
				{
				scoreLabel.text = friend.GetRhogScore(Service_RHog.lastPuzzleInstance, NeighbourItem.ScoreType.WEEKLY).ToString("#,##0");
				if(friend.NeighbourType == NeighbourItem.ENeighbourType.DEFAULT)
					{
					NGUITools.SetActive(addButton.gameObject, true);
					}
				else
					{
					NGUITools.SetActive(addButton.gameObject, false);
					}
				}

			// Ranks 1 to 3 hide the number label, and rank 4 and above display it.
			if(rank <= 3)
				{
				NGUITools.SetActive(rankLabel.gameObject, false);
				}
			else
				{
				NGUITools.SetActive(rankLabel.gameObject, true);
				rankLabel.text = rank.ToString();
				}
			}
		}
	
	private void addFriendClicked()
		{
		if(FB.IsLoggedIn)
			{
			// The row's friend is stored as SelectedFriend before the invite flow opens with the
			// "leaderboard" tag.
			NeighbourItem.SelectedFriend = m_friend;
			FaceBookWrapper.InviteFriends("leaderboard");
			}
		else if(parentWindow != null)
			{
			parentWindow.FacebookClicked();
			}
		else
			{
			parentWindow = GuiManager.current.getGui("hob_ranked_complete") as Gui_HOBRankedCompleteWindow;
			if(parentWindow != null)
				{
				parentWindow.FacebookClicked();
				}
			}
		}
	
	private void shareClicked()
		{
		if(FB.IsLoggedIn)
			{
			publishHobComplete();
			}
		else
			{
			Gui_UpsellFacebook.instance.Open();
			}
		}
	
	private void publishHobComplete()
		{
		
		bool shareButtonState = false;
		
		Puzzle p = myProfileManager.currentProfile.puzzles.getByName(Service_RHog.lastPuzzleInstance);
		if(p != null)
			{
			// The share button stays enabled only when PostHobComplete returns false. A successful
			// post, or no puzzle found under lastPuzzleInstance, disables it.
			shareButtonState = !FaceBookWrapper.PostHobComplete(p.PublishID);
			}
			
		shareButton.isEnabled = shareButtonState;
		}
	}
