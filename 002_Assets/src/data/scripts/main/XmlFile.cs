/*
 * Loads an XML text asset from the bundle and wraps its root element. status becomes true, with
 * root set, only when the asset exists and parses. If the asset is missing, or a parse error is
 * logged, root stays null and status stays false.
 */
using System.Xml;
using UnityEngine;

public class XmlFile
{
	public GCXmlNode root;
	public bool status;

	public XmlFile(string path)
	{
		TextAsset asset = myBundleManager.loadXmlFromAssetBundle(path);
		if (asset == null)
		{
			return;
		}
		XmlDocument document = new XmlDocument();
		try
		{
			document.LoadXml(asset.text);
		}
		catch (XmlException e)
		{
			Debug.LogError("Can't parse '" + path + "': " + e.Message);
			return;
		}
		root = new GCXmlNode(document.DocumentElement);
		status = true;
	}
}
