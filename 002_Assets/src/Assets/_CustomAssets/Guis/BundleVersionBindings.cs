/// <summary>
/// Exposes the running assembly's version number as a string, computed once when the type
/// initializes.
/// </summary>
public static class BundleVersionBindings
{
	public static readonly string BundleVersion = typeof(BundleVersionBindings).Assembly.GetName().Version.ToString();
}
