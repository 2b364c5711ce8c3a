/// <summary>
/// Builds one episode from its XML node, taking each field from the value attribute of a child. The
/// children id, cost, description, image and first_scene are read without any check, while exhibit
/// and next_exhibit are optional and stay empty when absent. Cost is converted with
/// GCTools.stringToInt.
/// </summary>
public class EpisodeData
{
	public string ID = string.Empty;
	public int Cost;
	public string Description = string.Empty;
	public string Image = string.Empty;
	public string FirstSceneID = string.Empty;
	public string ExhibitID = string.Empty;
	public string NextExhibitID = string.Empty;

	public EpisodeData(GCXmlNode node)
	{
		ID = node.getChild("id").getAttribute("value");
		Cost = GCTools.stringToInt(node.getChild("cost").getAttribute("value"));
		Description = node.getChild("description").getAttribute("value");
		Image = node.getChild("image").getAttribute("value");
		FirstSceneID = node.getChild("first_scene").getAttribute("value");
		if (node.hasChild("exhibit"))
		{
			ExhibitID = node.getChild("exhibit").getAttribute("value");
		}
		if (node.hasChild("next_exhibit"))
		{
			NextExhibitID = node.getChild("next_exhibit").getAttribute("value");
		}
	}
}
