/// <summary>
/// Gives SceneTransition's FADING_FROM_BLACK mode the alias Gui_SceneTransition.Mode.Done.
/// </summary>
public static class Gui_SceneTransition
{
	public static class Mode
	{
		public const SceneTransition.Mode Done = SceneTransition.Mode.FADING_FROM_BLACK;
	}
}
