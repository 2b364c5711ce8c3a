/*
 * A quest reward window. openWindow stores the loot and quest id and enqueues itself with
 * WindowQueue. Open takes exclusivity, pauses scripts, shows the quest name and rewards, and fades
 * in. Collecting loots the quest's drop table, marks it complete and closes. The closing tween
 * calls onFadeComplete, which drops exclusivity, resumes scripts, hides the window, tells the
 * quest service and raises OnClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_QuestCompleteWindow : GuiWindow
{
	public UILabel questLabel;
	public UIRewardsPanel rewardsPanel;

	private Service_Loot.LootResult loot;
	private string questID;

	/// <summary>
	/// A field initializer, so the exclusivity service is fetched when the window object is
	/// constructed.
	/// </summary>
	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public void openWindow(Service_Loot.LootResult lootResult, string quest)
	{
		loot = lootResult;
		questID = quest;
		WindowQueue.Instance.Enqueue(this);
	}

	private void collect_onMouseClick()
	{
		// Rolls the quest's drop table here; the stored loot only feeds the rewards display.
		Service.get<Service_Loot>().Loot(QuestManager.GetQuestData(questID).DropTableID);
		QuestManager.SetCompleteAndNotifyServer(questID);
		Close();
	}

	private void onFadeComplete()
	{
		exclusivity.drop(this);
		Game.current.PauseScripts = false;
		NGUITools.SetActive(gameObject, false);
		// The quest service is told before OnClose, so it hears of the dismissal first.
		Service.get<Service_Quests>().WindowDismissed(this);
		if(OnClose != null)
		{
			OnClose(this);
		}
	}

	public override void Open()
	{
		exclusivity.request(this);
		Game.current.PauseScripts = true;
		NGUITools.SetActive(gameObject, true);
		questLabel.text = Localization.Localize(QuestManager.GetQuestData(questID).Name);
		rewardsPanel.UpdateRewards(loot);
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject, 0.0f);
	}

	public override void Close()
	{
		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_out"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, false, false, gameObject, "onFadeComplete");
		UIDarkener.Instance.Hide(gameObject);
	}

	public override void Enqueue(Dictionary<string, string> parameters)
	{
	}
}
