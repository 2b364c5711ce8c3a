// Stand-in for NGUI's UIDraggablePanel: the library can't be had here; the game only moves it through SpringPanel.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
