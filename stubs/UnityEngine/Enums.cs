// Stand-ins for Unity's small enums: the engine can't be had here.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	/// <summary>
	/// Only Self is named; Unity's Space also has World, which is 0.
	/// </summary>
	public enum Space
	{
		Self = 1
	}

	public enum PrimitiveType
	{
		Cube = 3
	}

	public enum KeyCode
	{
		Backspace = 8,
		Return = 13,
		C = 99,
		W = 119
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		BelowNormal = 1,
		Normal,
		High
	}

	public enum FilterMode
	{
		Point,
		Bilinear
	}

	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
		Nothing = 4
	}

	public enum FullScreenMovieControlMode
	{
		Hidden = 3
	}
}
