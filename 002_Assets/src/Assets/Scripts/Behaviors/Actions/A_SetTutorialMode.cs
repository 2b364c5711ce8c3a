/// <summary>
/// Action to set tutorial mode.
/// whenever TutorialMode = true, help boxes will display in game.
/// </summary>
public class Action_SetTutorialMode : GCAction
{
		private bool value;

		/// constructor
		public Action_SetTutorialMode()
		{
		}

		/// initialization
		public override void initialize(Scene scene, GCXmlNode node)
		{
			base.initialize(scene, node);
			// Defaults to false, so an action without a "value" attribute turns tutorial mode off.
			value = GCTools.stringToBool(node.getAttribute("value","false"));
		}

		/// run action
		public override void activate()
		{
				myProfileManager.currentProfile.TutorialMode = value;
		}

}
