// Stand-in for NGUI's UIForwardEvents: the library can't be had here; it holds the target its events would go to.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
}
