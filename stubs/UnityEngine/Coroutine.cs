// Stand-in for Unity's UnityEngine.Coroutine: the engine can't be had here.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingFor;

		internal Coroutine()
		{
		}
	}
}
