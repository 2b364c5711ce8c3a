/*
 * Drives one task row in a quest list: Initialize fills labels, icon and button states from a
 * task, and Update keeps the Go Now button matched to whether the task's helper can activate. The
 * skip button lets the player pay premium currency to finish the task, through the confirm
 * purchase window when affordable and otherwise by opening the currency store's diamonds tab. The
 * confirm callback spends the currency, completes the task, saves the profile and logs analytics.
 */
#region

using System;



using UnityEngine;

using SimpleJSON;

#endregion

public class Gui_QuestTaskItemTemplate : MonoBehaviour
{
    public UILabel descLabel;

    /// <summary>
    /// True once the task is complete, at Initialize or after a confirmed skip; Update then leaves
    /// the buttons alone.
    /// </summary>
    private bool m_skipped;

    public UILabel hintLabel;

    public UISprite itemImage;

    public UILabel priceLabel;

    public UILabel quantityLabel;

    protected QuestData.Task Task;

    #region Protected Members

    protected QuestData Quest;

    public UIButton goNowButton;

    public UIButton skipButton;

    public UISprite checkImage;

    /// <summary>
    ///   Create the task item with the specified parameters
    /// </summary>
    /// <param name="t"> Task </param>
    /// <param name="name"> Task name, typically task description </param>
    /// <param name="itemName"> Item name associated with the task </param>
    public void Initialize(QuestData q, QuestData.Task t, string name, string itemName, string quantity)
    {
        Quest = q;
        Task = t;

        // Keeps only the last path segment as the sprite name, so "icons/apple" becomes "apple".
        if (itemName.Contains("/"))
            itemName = itemName.Substring(itemName.LastIndexOf("/") + 1);

        if (priceLabel != null)
            priceLabel.text = Localization.Localize("ui_generic_skip") + " " + Task.PayToSkipCost;

        if (hintLabel != null)
            hintLabel.text = Localization.Localize(t.HintString);

        // Falls back to a child named "ItemName" when the label was not assigned; the quantity
        // label below does the same with "Quantity".
        if (descLabel == null && transform.Find("ItemName") != null)
            descLabel = transform.Find("ItemName").GetComponent<UILabel>();

        if (descLabel != null)
            descLabel.text = Localization.Localize(name);

        if (quantityLabel == null && transform.Find("Quantity") != null)
            quantityLabel = transform.Find("Quantity").GetComponent<UILabel>();

        if (quantityLabel != null)
        {
            // Only counting tasks show progress, so 3 of 5 collected reads "3/5"; other task types
            // blank the label.
            if (t is QuestData.ItemCollectionTask || 
                t is QuestData.ItemPossessionTask || 
                t is QuestData.FindNumOfHobItemsTask ||
                t is QuestData.HobMasteryTask || 
                t is QuestData.UpgradeCollectionTask)
            {
                quantityLabel.text = t.CurrentQuantity.ToString() + "/" + t.TargetQuantity.ToString();
            }
            else
            {
                quantityLabel.text = string.Empty;
            }
        }

        if (itemImage != null)
        {
            // The current scale is captured before the sprite swap and handed to ScaleSprite with
            // the new sprite.
            var scale = itemImage.transform.localScale;
            itemImage.spriteName = itemName;
            GCTools.ScaleSprite(itemImage, scale);
        }

        NGUITools.SetActive(goNowButton.gameObject, !Task.IsComplete);
        // Skip shows only for an incomplete task with a positive cost; the check mark only for a
        // complete one.
        NGUITools.SetActive(skipButton.gameObject, !Task.IsComplete && Task.PayToSkipCost > 0);
        NGUITools.SetActive(checkImage.gameObject, Task.IsComplete);
        m_skipped = Task.IsComplete;
    }

    private void Update()
    {
        if (!m_skipped)
        {
            // Polled every frame: a visible Go Now button is hidden when the task has no helper or
            // the helper cannot activate, and a hidden one returns once the helper can.
            if (NGUITools.GetActive(goNowButton.gameObject))
            {
                if (Task.Helper == null)
                {
                    NGUITools.SetActive(goNowButton.gameObject, false);
                }
                else if (!Task.Helper.CanActivate())
                {
                    NGUITools.SetActive(goNowButton.gameObject, false);
                }
            }
            else if (Task.Helper != null && Task.Helper.CanActivate())
                NGUITools.SetActive(goNowButton.gameObject, true);
        }
    }

    #region Event Handlers

    private void gonow_onMouseClick()
    {
        Task.Helper.Activate(null);
    }

    private void skip_onMouseClick()
    {
        if (Task!=null && Task.PayToSkipCost > 0)
        {
            // Affordability is checked first, so the confirm window only appears when the profile
            // holds at least the cost.
            if (myProfileManager.currentProfile.HasPCurrency((ulong)Task.PayToSkipCost))
            {
                // Open Confirm Purchase window
                var confirmWindow = GuiManager.current.getGui("confirm_purchase") as Gui_ConfirmPurchaseWindow;
                if (confirmWindow != null)
                {
                    Gui_ConfirmPurchaseWindow.PurchaseConfirmationEvent completeDelegate =
                        this.skipConfirmed;

                    confirmWindow.Open(
                        Localization.Localize("skip_task_header"),
                        Localization.Localize("skip_task_tooltip"),
                        "$ " + Task.PayToSkipCost.ToString(), 
                        GuiManager.current.gameplayGui.Atlas,
                        GCTools.getSpriteNameFromTextureName(Task.ImageID), completeDelegate);
                }
            }
            else // Don't have enough diamonds, open the diamond store
            {
                ((Gui_CurrencyStoreWindow)GuiManager.current.getGui("currency_store_window")).openToTab("diamonds");
                // Tags the pending purchase as a diamond buy started from a quest, for later
                // analytics.
                Analytics.PurchaseType = Analytics.EPurchaseType.BUYDIAMONDS;
                Analytics.PurchaseLocation = Analytics.EPurchaseLocation.QUEST;
            }
        }
    }

    private void skipConfirmed(bool confirmed)
    {
        if (confirmed)
        {
            // Order: pay, mark the task done, then begin the quest, all before the completion
            // check; a completable quest is handed to the quest service.
            myProfileManager.currentProfile.SpendPCurrency((ulong)Task.PayToSkipCost);
            Task.SetTaskToComplete();
            Quest.OfficiallyBeginQuest();

            if (QuestManager.CanComplete(Quest.ID))
                Service.get<Service_Quests>().AddCompletedQuest(Quest);

            // Adds the cost to a profile counter and saves, so the spend and the completion
            // persist.
            myProfileManager.currentProfile.incrementVar("tab_diamonds_quests", Task.PayToSkipCost);
            myProfileManager.currentProfile.SaveProfile();
            Analytics.AddPurchaseItemEvent("diamonds", "skip2ndquest",
                                           Analytics.BuildEventString(
                                               new string[]
                                                   {
                                                       Quest.ID, Task.TaskType
                                                   }), Task.PayToSkipCost, "skip2ndquest");

            Service_Loot.LootResult result = new Service_Loot.LootResult();
            // The loot result carries only the cost as premium currency, for the skip analytics
            // event.
            result.PCurrency = Task.PayToSkipCost;
            Analytics.QuestSkipEvent(Quest.ID, Task.Description, result);

            NGUITools.SetActive(goNowButton.gameObject, false);
            NGUITools.SetActive(skipButton.gameObject, false);
            NGUITools.SetActive(checkImage.gameObject, true);

            m_skipped = true;
        }
    }

    #endregion

    #endregion
}
