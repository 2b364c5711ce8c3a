/*
 * Holds texture and script ids, found item counts, two currency amounts and a star count. Reset
 * empties or zeroes every field.
 */
using System.Collections.Generic;

public class Service_CongratsBox : Service
{
	public string textureID = string.Empty;
	public string scriptID = string.Empty;
	public Dictionary<InventoryItem, int> FoundItems = new Dictionary<InventoryItem, int>();
	public int NCurrency;
	public int PCurrency;
	public int stars;

	public void Reset()
	{
		textureID = string.Empty;
		scriptID = string.Empty;
		// A new dictionary rather than Clear, so a reference taken earlier keeps its contents.
		FoundItems = new Dictionary<InventoryItem, int>();
		NCurrency = 0;
		PCurrency = 0;
		stars = 0;
	}
}
