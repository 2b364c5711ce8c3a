// Stand-in for Unity's UnityEngine.YieldInstruction: the engine can't be had here.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
