/// <summary>
/// Holds the single shared current profile; ResetProfile clears collection and quest state before
/// building a fresh one.
/// </summary>
public class myProfileManager
{
	public static myProfile currentProfile;

	public static void ResetProfile()
	{
		Collection.Reset();
		QuestManager.Reset();
		currentProfile = new myProfile();
	}
}
