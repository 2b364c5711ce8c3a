/// <summary>
/// Forwards script requests to the event subscribers; with no subscriber, each call does nothing.
/// </summary>
public class Service_Scripting : Service {
    /// <summary>
    /// Provides access point to the scripting subsystem. Runs an async script not associated with the scene
    /// </summary>
    public StringEvent onRunScript;
    /// <summary>
    /// Provides acccess point to the scripting subsystem outro-scripts
    /// </summary>
    public VoidEvent onRunOut;

    public Service_Scripting() {

    }
    /// <summary>
    /// The id is passed to subscribers unchanged.
    /// </summary>
    public void runScript(string id) {
        if (onRunScript != null) onRunScript(id);
    }
    // Fires off the outro
    public void runOut() {
        if (onRunOut != null) onRunOut();
    }
}
