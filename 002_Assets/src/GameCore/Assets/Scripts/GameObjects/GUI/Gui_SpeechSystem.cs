/*
 * Routes conversation lines to the dialogue box. It sets itself as the static current instance and
 * registers with Service_Conversation. speech localizes the text and speaker and forwards them to
 * the dialogue_box GUI, which is looked up once if unassigned. continuePressed skips the current
 * line.
 */
using UnityEngine;

public class Gui_SpeechSystem : Gui
{
	public static Gui_SpeechSystem current;
	public Gui_DialogueBox currentLabel;
	
	private Service_Conversation convoService = Service.get<Service_Conversation>();

	protected override void localAwake()
	{
		current = this;
		base.localAwake();
	}

	public override void LocalStart()
	{
		base.LocalStart();
		Service.get<Service_Conversation>().registerSpeechGui(this);
	}

	internal void speech(string text, string portrait, Alignment portraitSide, string speakerName)
	{
		if (currentLabel == null)
		{
			currentLabel = GuiManager.current.getGui("dialogue_box") as Gui_DialogueBox;
		}
		currentLabel.NewDialogue(Localization.Localize(text), Localization.Localize(speakerName), portrait, portraitSide, string.Empty, null);
	}

	internal void cutOutSpeech()
	{
		currentLabel.Close();
	}

	private void continuePressed()
	{
		convoService.skipCurrent();
	}
}
