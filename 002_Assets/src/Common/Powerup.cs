/*
 * Base class for powerups, identified by the "name" attribute of their XML node. By default a
 * powerup cannot be used and activation fails; subclasses override CanBeUsed and Activate.
 * Purchases look up the inventory item with the same ID, and add and save the powerup only if the
 * spend succeeds. RequestGift stamps the item's ask timer with server time and sends a Facebook
 * ask that excludes neighbours who cannot be asked.
 */
using System.Collections.Generic;

public class Powerup
{
	public string ID;

	public virtual void Initialize(GCXmlNode node)
	{
		ID = node.getAttribute("name");
	}

	public virtual bool CanBeUsed
	{
		get { return false; }
	}

	public virtual bool Activate()
	{
		return false;
	}

	public virtual void PowerupAdded()
	{
	}

	public virtual void RequestPurchase(Gui sender)
	{
		InventoryItem item = myProfileManager.currentProfile.getItem(ID);
		// Goes on only if SpendNCurrency returns true, so a failed spend neither adds nor saves.
		if (myProfileManager.currentProfile.SpendNCurrency((ulong)item.GetNonPremiumCost()))
		{
			myProfileManager.currentProfile.AddPowerup(this);
			myProfileManager.currentProfile.SaveProfile();
		}
	}

	public virtual void RequestPurchasePremium(Gui sender)
	{
		InventoryItem item = myProfileManager.currentProfile.getItem(ID);
		if (myProfileManager.currentProfile.SpendPCurrency((ulong)item.GetPremiumCost()))
		{
			myProfileManager.currentProfile.AddPowerup(this);
			myProfileManager.currentProfile.SaveProfile();
		}
	}

	public virtual void RequestGift(Gui sender)
	{
		InventoryItem item = myProfileManager.currentProfile.getItem(ID);
		// The timestamp uses server-adjusted time, Main.ServerTimestamp, not the raw device clock.
		item.AskToWallTimer = Main.ServerTimestamp;
		List<string> exclude = new List<string>();
		// Every neighbour whose CanAskFriend is false is put on the exclusion list passed to
		// SendAsk.
		foreach (NeighbourItem neighbour in myProfileManager.currentProfile.neighbours.Values)
		{
			if (!neighbour.CanAskFriend)
			{
				exclude.Add(neighbour.ID);
			}
		}
		FaceBookWrapper.SendAsk(ID, null, exclude.ToArray());
	}
}
