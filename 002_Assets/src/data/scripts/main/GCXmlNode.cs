/*
 * Copies an XmlElement tree into plain nodes, with a name, the element's full inner text,
 * attributes in a dictionary, and only element children; text and comment nodes are skipped.
 * Attribute lookups fall back to an empty or given default. getChildSafe returns the first child
 * with a matching name, or null, while getChild throws KeyNotFoundException naming both tags. The
 * getChildren methods return new lists, so callers can change them without affecting the node.
 */
using System.Collections.Generic;
using System.Xml;

public class GCXmlNode
{
	public string name;
	public string text;
	public List<GCXmlNode> children = new List<GCXmlNode>();
	private Dictionary<string, string> attributes = new Dictionary<string, string>();

	public GCXmlNode(XmlElement element)
	{
		name = element.Name;
		// InnerText joins the text of all descendants, not just this element's own text.
		text = element.InnerText;
		foreach (XmlAttribute attribute in element.Attributes)
		{
			attributes[attribute.Name] = attribute.Value;
		}
		foreach (XmlNode child in element.ChildNodes)
		{
			if (child is XmlElement)
			{
				children.Add(new GCXmlNode((XmlElement)child));
			}
		}
	}

	public bool hasAttribute(string attributeName)
	{
		return attributes.ContainsKey(attributeName);
	}

	public string getAttribute(string attributeName)
	{
		return getAttribute(attributeName, string.Empty);
	}

	public string getAttribute(string attributeName, string defaultValue)
	{
		string value;
		return attributes.TryGetValue(attributeName, out value) ? value : defaultValue;
	}

	public bool hasChild(string childName)
	{
		return getChildSafe(childName) != null;
	}

	public GCXmlNode getChildSafe(string childName)
	{
		return children.Find(child => child.name == childName);
	}

	public GCXmlNode getChild(string childName)
	{
		GCXmlNode child = getChildSafe(childName);
		if (child == null)
		{
			throw new KeyNotFoundException("<" + name + "> has no child <" + childName + ">");
		}
		return child;
	}

	public List<GCXmlNode> getChildren()
	{
		return new List<GCXmlNode>(children);
	}

	public List<GCXmlNode> getChildren(string childName)
	{
		return children.FindAll(child => child.name == childName);
	}
}
