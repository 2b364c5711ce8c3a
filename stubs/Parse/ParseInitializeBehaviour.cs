// Stand-in for the Parse SDK's ParseInitializeBehaviour: the game's server can't be had here; it keeps the keys it is given.
using UnityEngine;

namespace Parse
{
	public class ParseInitializeBehaviour : MonoBehaviour
	{
		public string applicationID;
		public string dotnetKey;
	}
}
