/// <summary>
/// Item usage modes; GCTools.stringToItemUsage parses them ignoring case.
/// </summary>
public enum ItemUsage
{
	DRAG,
	USE,
	UTILIZE
}
