/// <summary>
/// Handler type for events without arguments, such as onFinalize.
/// </summary>
public delegate void VoidEvent();
