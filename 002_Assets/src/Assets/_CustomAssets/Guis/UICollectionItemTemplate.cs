/*
 * A list entry for one collection. Initialize stores its ID, appends it to the object name, sets
 * the localized title and exhibit image, and shows the level from the profile. Clicking opens the
 * collections window at this entry.
 */
using UnityEngine;

public class UICollectionItemTemplate : MonoBehaviour
{
	public UILabel nameLabel;
	public UITexture exhibitImage;
	public UILabel rankLabel;

	private string collectionID;

	public void Initialize(ItemCollection collection)
	{
		collectionID = collection.collectionName;
		name += collectionID;
		nameLabel.text = Localization.Localize(collectionID);
		exhibitImage.mainTexture = TextureManager.loadTexture("data/images/" + "Interface/Unlocks/" + collection.textureID);
		UpdateRank();
	}

	public void UpdateRank()
	{
		// Rebuilds the collection view on each call, so the label follows level changes made since
		// Initialize.
		rankLabel.text = myProfileManager.currentProfile.GetCollection(collectionID).CollectionLevel.ToString();
	}

	private void OnClick()
	{
		((Gui_Collections)GuiManager.current.getGui("collections_window")).OpenToCollection(collectionID);
	}
}
