/*
 * Contract for windows that can look up the game object displaying a named item.
 */
using UnityEngine;

public interface ItemWindow
{
	GameObject GetItem(string itemName);
}
