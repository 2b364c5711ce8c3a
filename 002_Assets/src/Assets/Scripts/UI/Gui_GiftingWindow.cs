/*
 * Builds and shows the gift picker. Open clears the grid, adds one Gui_GiftingTemplate cell for
 * each inventory item that is giftable and not ask-to-wall, and pauses game scripts while holding
 * the exclusivity service. Close plays the window's tween in reverse. Only when that tween
 * finishes does onFadeComplete release exclusivity, unpause scripts, fire OnClose and deactivate
 * the window. Open and Close are therefore paired, and the close path completes only through the
 * UITweener's finish callback.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Gui_GiftingWindow : GuiWindow
{

    // Declaration of uniform widgets
    public UIButton closeButton;
    public UIGrid giftGrid;
    public GameObject giftTemplate;

    /// <summary>
    /// Field initializer: the service is resolved once when the component is created and is then
    /// used by both Open and onFadeComplete.
    /// </summary>
    Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

    /// <summary>
    /// Called when [close on mouse click].
    /// </summary>
    private void close_onMouseClick()
    {
        Close();
    }

    /// <summary>
    /// Called when [fade complete]. Deactive -> Garbage
    /// </summary>
    private void onFadeComplete()
    {
        // Runs from the closing tween's finish callback and undoes what Open set: exclusivity is
        // dropped, scripts are unpaused, then listeners are told before the object is deactivated.
        exclusivity.drop(this);
        Game.current.PauseScripts = false;
        if (OnClose != null)
        {
            OnClose.Invoke(this);
        }
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Opens this instance.
    /// </summary>
    override public void Open()
    {
        exclusivity.request(this);
        Game.current.PauseScripts = true;

        NGUITools.SetActive(this.gameObject, true);
        // Cells from an earlier opening are removed so that reopening does not duplicate them.
        GCTools.DestroyChildGameObjects(this.giftGrid.transform);

        List<InventoryItem> giftsToAdd = new List<InventoryItem>();

        foreach (InventoryItem ii in myProfileManager.currentProfile.inventory.items)
        {
            if (ii.Giftable && !ii.AskToWall)
            {
                giftsToAdd.Add(ii);
            }
        }

        foreach (InventoryItem ii in giftsToAdd)
        {
            GameObject newGui = NGUITools.AddChild(this.giftGrid.gameObject, giftTemplate);

            // Each cell is named with a zero-padded unlock level so that name order matches level
            // order. Level 7 becomes "007_name" and sorts before "012_name", whereas an unpadded
            // "7" would sort after "12".
            if (newGui != null)
            {
                //Sorting the new children
                newGui.name = ii.GetGiftUnlockLevel().ToString().PadLeft(3, '0') + "_" + ii.name;


                Gui_GiftingTemplate gt = newGui.GetComponent<Gui_GiftingTemplate>();
                gt.Initialize(this,ii);
            }
            else
            {
                Debug.Log("newGui is null!!");
            }
        }

        this.giftGrid.Reposition();

        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
        UITweener tween = this.GetComponent<UITweener>();

        if (tween != null)
        {
            // Clearing the receiver and callback stops the opening tween from calling
            // onFadeComplete when it finishes, which would deactivate the window just opened.
            tween.eventReceiver = null;
            tween.callWhenFinished = string.Empty;
            tween.Play(true);
        }

        UIDarkener.Instance.Show(gameObject, 0f);
    }

    /// <summary>
    /// Closes this instance.
    /// </summary>
    override public void Close()
    {
        UITweener tween = this.GetComponent<UITweener>();

        if (tween != null)
        {
            // The finish callback is set only here, so the reverse play is what reaches
            // onFadeComplete.
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "onFadeComplete";
            tween.Play(false);
        }
        Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);

        UIDarkener.Instance.Hide(gameObject);
    }
    /// <summary>
    /// Parameters are ignored; this window takes no queued input.
    /// </summary>
    override public void Enqueue(Dictionary<string, string> parameters) { }
}
