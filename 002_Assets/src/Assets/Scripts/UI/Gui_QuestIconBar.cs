/*
 * Rebuilds a grid of quest icons. It clears old children and adds one icon per active quest that
 * is server-notified and not complete. Clicking an icon opens the quest info window for that
 * quest.
 */
using UnityEngine;

public class Gui_QuestIconBar : Gui
{
	public UIGrid iconGrid;
	public GameObject iconTemplate;

	public override void LocalStart()
	{
		base.LocalStart();
		updateQuestIcons();
	}

	public void updateQuestIcons()
	{
		GCTools.DestroyChildGameObjects(iconGrid.transform);

		foreach(QuestData quest in QuestManager.GetActiveQuests())
		{
			if(quest.ServerNotifiedActive && !quest.IsComplete)
			{
				GameObject icon = NGUITools.AddChild(iconGrid.gameObject, iconTemplate);
				// The quest id is stored as the object's name because icon_onClick looks the quest
				// up by it.
				icon.name = quest.ID;
				icon.GetComponentInChildren<UISprite>().spriteName = GCTools.getSpriteNameFromTextureName(quest.Image);
				UIEventListener.Get(icon).onClick = icon_onClick;
			}
		}

		// Repositioning after all icons are added lays them out in one pass.
		iconGrid.Reposition();
	}

	private void icon_onClick(GameObject icon)
	{
		Gui_QuestInfoWindow questinfo = (Gui_QuestInfoWindow) GuiManager.current.getGui("quest_info");
		questinfo.openWindow(QuestManager.GetQuestData(icon.name));
	}
}
