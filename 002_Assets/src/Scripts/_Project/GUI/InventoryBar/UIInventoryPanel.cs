/*
 * Adds prefab instances as children of the grid, re-lays the grid out on request, and springs this
 * panel toward a given position at strength 10.
 */
using UnityEngine;

public class UIInventoryPanel : MonoBehaviour
{
	public UIGrid grid;

	public GameObject AddItem(GameObject prefab)
	{
		return NGUITools.AddChild(grid.gameObject, prefab);
	}

	public void Reposition()
	{
		grid.Reposition();
	}

	public void ScrollItemsToLocation(Vector3 location)
	{
		SpringPanel.Begin(gameObject, location, 10);
	}
}
