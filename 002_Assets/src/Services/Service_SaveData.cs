/// <summary>
/// Service_SaveData is responsible for updating and saving the player's profile.
/// </summary>
public class Service_SaveData : Service
{
    public Service_SaveData() {

    }

    /// <summary>
    /// The scene state is written into the profile first, so the saved profile includes it.
    /// </summary>
    public void save() {
        myProfileManager.currentProfile.saveSceneStateToMemory(ref Game.current.currentScene);
        myProfileManager.currentProfile.SaveProfile();
    }
}
