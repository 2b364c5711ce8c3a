/*
 * Queues quests finished by variable changes and shows each one in the quest-complete window with
 * a preview of its loot. Each change reported by Service_Variables queues every server-active,
 * completable quest that QuestManager ties to that variable, without duplicates. update shows the
 * oldest queued quest once the scene allows it.
 */
using System;
using System.Collections.Generic;

public class Service_Quests : Service
{
    private Gui_QuestCompleteWindow ActiveGui;
	private List<QuestData> QuestList = new List<QuestData>();
	/// <summary>
	/// Resolved once, when this service is constructed.
	/// </summary>
	private Service_Loot lootSvc = Service.get<Service_Loot>();

	public Service_Quests()
	{
		Service.get<Service_Variables>().varChanged += variableChanged;
	}

	public override void activate()
	{
		base.activate();
		QuestManager.UnlockNewQuests();
	}

	private void variableChanged(string varName, int value)
	{
		CompleteQuests(QuestManager.GetSetVariableCompleteQuests(varName));
	}

	public void CompleteQuests(List<QuestData> quests)
	{
		foreach (QuestData quest in quests)
		{
			if (quest.ServerNotifiedActive && QuestManager.CanComplete(quest.ID))
			{
				AddCompletedQuest(quest);
			}
		}
	}

    public void AddCompletedQuest(QuestData quest)
    {
        if (!QuestList.Contains(quest))
        {
            QuestList.Add(quest);
        }
    }

    public override void update(float deltaTime)
    {
        base.update(deltaTime);

        if (QuestList.Count <= 0)
        {
            return;
        }
    
        if (Game.current.currentScene == null)
        {
            return;
        }
   
        // check to see if it's safe to show the rhog victory window
        if (Game.current.currentScene.name.Contains("rhog_"))
        {
            // not safe -- don't show it
            return;
        }

        // are any of the screens open?
        if (WindowQueue.Instance.Contains(GuiManager.current.getGui("quest_complete_window") as Gui_QuestCompleteWindow))
        {
            // something is open.... don't show it
            return;
        }

        // pull it off the stack
        QuestData quest = QuestList[0];
        // At most one quest leaves the queue per update. It is removed before its window opens, so
        // a quest whose window cannot be found is dropped rather than retried.
        QuestList.RemoveAt(0);

    	spawnNewGui(quest);
    }

    private void spawnNewGui(QuestData quest)
    {
        Gui_QuestCompleteWindow gui = GuiManager.current.getGui("quest_complete_window") as Gui_QuestCompleteWindow;
        if (gui != null)
        {
            ActiveGui = gui;
            // Passing true previews the rolled rewards without granting them or advancing
            // LootCounter.
            ActiveGui.openWindow(lootSvc.GetLootResult(quest.DropTableID, true), quest.ID);
        }
    }

    public void WindowDismissed(Gui_QuestCompleteWindow gui)
    {
        // Only the window that was opened clears the reference.
        if (ActiveGui == gui)
        {
            ActiveGui = null;
        }
    }
}
