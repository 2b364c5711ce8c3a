/// <summary>
/// Handler type for events that pass a single string id.
/// </summary>
public delegate void StringEvent(string id);
