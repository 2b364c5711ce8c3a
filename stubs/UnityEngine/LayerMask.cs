// Stand-in for Unity's UnityEngine.LayerMask: Unity's built-in layers, and the project's own layers numbered from 8 as they are first asked for; Nothing and Everything name masks, not layers.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName) || layerName == "Nothing" || layerName == "Everything")
			{
				return -1;
			}
			if (!layers.Contains(layerName))
			{
				layers.Add(layerName);
			}
			return layers.IndexOf(layerName);
		}
	}
}
