/// <summary>
/// Enumerates activator messages; PAN_STOP is the only one defined.
/// </summary>
public enum ActivatorMessage
{
	PAN_STOP
}
