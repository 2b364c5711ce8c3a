/*
 * Holds an ordered list of speech lines with a cursor. current returns the line at the cursor, and
 * next advances it and reports whether a line remains. A conversation is built either from an XML
 * node with lines and an id, or from a script name to which lines are added.
 */
using System.Collections.Generic;

public class Conversation
{
	public class Line
	{
		public string text;
		public string portrait;
		public Alignment portraitSide;
		public string speaker;
	}

	public string id;
	public string script;
	public List<Line> lines = new List<Line>();

	private int index;

	public Conversation(GCXmlNode node)
	{
		id = node.getAttribute("id");
		foreach (GCXmlNode lineNode in node.getChildren("line"))
		{
			string portrait = lineNode.getAttribute("portrait_image");
			addLine(lineNode.getAttribute("text"),
			        portrait.Substring(portrait.LastIndexOf("/") + 1),
			        GCTools.stringToAlignment(lineNode.getAttribute("portrait_side"), Alignment.LEFT),
			        lineNode.getAttribute("speaker"));
		}
	}

	/// <summary>
	/// The id is left null; Service_Conversation relies on this to skip the ended event for these
	/// conversations.
	/// </summary>
	public Conversation(string script)
	{
		this.script = script;
	}

	public void addLine(string text, string portrait, Alignment portraitSide, string speaker)
	{
		Line line = new Line();
		line.text = text;
		line.portrait = portrait;
		line.portraitSide = portraitSide;
		line.speaker = speaker;
		lines.Add(line);
	}

	public Line current
	{
		get { return lines[index]; }
	}

	public bool next()
	{
		index++;
		return index < lines.Count;
	}
}
