/*
 * A quest details window opened directly by openWindow. It takes exclusivity, pauses scripts,
 * shows the localized title and description, and builds one row per task. Closing plays a sound,
 * reverses the tweens and hides the darkener. The tween's onFadeComplete then drops exclusivity,
 * resumes scripts, hides the window and raises OnClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gui_QuestInfoWindow : GuiWindow
{
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UIGrid taskGrid;
	public GameObject taskTemplate;

	private Service_Exclusivity exclusivity = Service.get<Service_Exclusivity>();

	public void openWindow(QuestData quest)
	{
		exclusivity.request(this);
		Game.current.PauseScripts = true;
		NGUITools.SetActive(gameObject, true);

		titleLabel.text = Localization.Localize(quest.Name);
		descriptionLabel.text = Localization.Localize(quest.Description);

		// Old rows are destroyed so reopening for another quest doesn't stack its tasks onto the
		// previous ones.
		GCTools.DestroyChildGameObjects(taskGrid.transform);
		foreach(QuestData.Task task in quest.tasks)
		{
			GameObject newGui = NGUITools.AddChild(taskGrid.gameObject, taskTemplate);
			// Each row gets the quest, the task and its display values; the target quantity is
			// passed as text.
			newGui.GetComponent<Gui_QuestTaskItemTemplate>().Initialize(quest, task, task.Description, task.ImageID, task.TargetQuantity.ToString());
		}
		taskGrid.Reposition();

		Service_Sound.play(SoundsManager.requestAudioClip("ui_menu_swoosh_in"), SoundType.EFFECT);
		GCTools.playTweens(gameObject, 0, true);
		UIDarkener.Instance.Show(gameObject, 0.0f);
	}

	private void close_onMouseClick()
	{
		Close();
	}

	private void onFadeComplete()
	{
		exclusivity.drop(this);
		Game.current.PauseScripts = false;
		NGUITools.SetActive(gameObject, false);
		if(OnClose != null)
		{
			OnClose(this);
		}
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
