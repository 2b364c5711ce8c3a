// Stand-in for the Facebook SDK's plugin GameObject: the SDK can't be had here; it answers the dialogs (requests, feed) on the frame after they open, as the SDK's callbacks come back.
using UnityEngine;

public class FBPlugin : MonoBehaviour
{
	void Update()
	{
		FB.AnswerDialogs();
	}
}
