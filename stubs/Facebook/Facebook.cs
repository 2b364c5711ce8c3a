// Stand-in for the Facebook SDK's Facebook namespace (HTTP methods and callback delegates): the SDK can't be had here.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void FacebookDelegate(FBResult result);

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);
}
