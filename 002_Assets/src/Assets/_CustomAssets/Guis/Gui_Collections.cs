/*
 * The exhibit list window. At start it fills a paged grid with one template per profile
 * collection. It refreshes their ranks when it opens and when the single exhibit window closes,
 * and it opens that window for a chosen collection. Opening and closing use the exclusivity
 * service, sounds, tweens and the darkener, and onFadeComplete finishes a close.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_Collections : GuiWindow, ItemWindow
{	
	public UIPageGrid PageGrid;
	public GameObject CollectionItemTemplate;
	
	/// <summary>
	/// Only templates that actually carry the component are kept here, and UpdateCollections walks
	/// this list.
	/// </summary>
	private List<UICollectionItemTemplate> exhibits = new List<UICollectionItemTemplate>();
	
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();
	
	GameObject ItemWindow.GetItem (string itemName)
	{
		return PageGrid.getItemByName(itemName);
	}
	
	public override void LocalStart ()
	{
		base.LocalStart ();
		PopulateExhibits();
	}
	
	/// <summary>
	/// Called from LocalStart. It neither clears the grid nor clears the list, so each call appends
	/// another full set.
	/// </summary>
	public void PopulateExhibits()
	{
		foreach (ItemCollection collection in myProfileManager.currentProfile.GetCollections())
		{
			GameObject newGui = PageGrid.AddItem(CollectionItemTemplate);
			UICollectionItemTemplate collectionTemplate = newGui.GetComponent<UICollectionItemTemplate>();
			
			if(collectionTemplate != null)
			{
				collectionTemplate.Initialize(collection);
				exhibits.Add(collectionTemplate);
			}
		}
	}
	
	private void onFadeComplete()
	{
		NGUITools.SetActive(gameObject, false);
		if(OnClose != null)
			OnClose(this);
	}
	
	private void close_clicked()
	{
		closeMenu();
	}
	
	/// <summary>
	/// Exclusivity is released at once, before the fade, and onFadeComplete then deactivates the
	/// window and raises OnClose.
	/// </summary>
	internal void closeMenu()
	{	
		exclusivity.drop(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}
	
	/// <summary>
	/// Activates the window, then refreshes ranks, then tweens it in and updates the page arrows.
	/// </summary>
	internal void openMenu()
	{
		NGUITools.SetActive(gameObject, true);
		exclusivity.request(this);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		UpdateCollections();
		GCTools.playTweens(gameObject, 0, true, false, null, string.Empty);
		UIDarkener.Instance.Show(gameObject,0.0f);
		PageGrid.UpdateArrows();
		
	}
	
	public void UpdateCollections()
	{
        for (int i=0; i <exhibits.Count; i++)
            {exhibits[i].UpdateRank();}
	}
	
	/// <summary>
	/// Shows the single exhibit window before loading the collection into it. Nothing happens if no
	/// "single_exhibit" window is found.
	/// </summary>
	internal void OpenToCollection(string collectionID)
	{
		Gui_CollectionShop window = GuiManager.current.getGui("single_exhibit") as Gui_CollectionShop;
		if(window!=null)
		{
			window.openMenu();
			window.UpdateCollection(collectionID);
		}
	}
	
	public override void Open()
	{
		openMenu();
	}
	
	public override void Close()
	{
		closeMenu();
	}
	
	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
}
