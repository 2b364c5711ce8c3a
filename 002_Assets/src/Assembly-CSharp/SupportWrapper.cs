/// <summary>
/// Provides an Initialize entry point whose body does nothing.
/// </summary>
public class SupportWrapper
{
	public static void Initialize()
	{
	}
}
