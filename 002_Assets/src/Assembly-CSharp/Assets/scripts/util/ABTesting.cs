/*
 * Gives each A/B test in the settings file a variant for the current profile. The variant is
 * picked at random the first time and saved as a user property, so later runs reuse it. Each
 * result is stored in ABTestVars as "id_variant".
 */
using System.Collections.Generic;
using UnityEngine;

public class ABTesting
{
	public static Dictionary<string, object> ABTestVars = new Dictionary<string, object>();

	public static void Initialize()
	{
		// Cleared first so tests dropped from the settings don't keep stale entries from an
		// earlier call.
		ABTestVars.Clear();
		XmlFile file = new XmlFile("data/xml/settings");
		if (file.status)
		{
			foreach (GCXmlNode node in file.root.getChildren("list"))
			{
				if (node.getAttribute("type") == "abtests")
				{
					foreach (GCXmlNode test in node.getChildren("abtest"))
					{
						string id = test.getAttribute("id");
						string variant = myProfileManager.currentProfile.getUserProperty("abtest_" + id);
						if (string.IsNullOrEmpty(variant))
						{
							List<string> variants = GCTools.csvToStringList(test.getAttribute("variants"));
							// The integer Random.Range excludes its upper bound, so three variants
							// give an index of 0, 1 or 2.
							variant = variants[Random.Range(0, variants.Count)];
							myProfileManager.currentProfile.replaceUserProperty("abtest_" + id, variant);
						}
						ABTestVars[id] = id + "_" + variant;
					}
				}
			}
		}
	}
}
