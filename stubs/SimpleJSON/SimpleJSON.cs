// Stand-in for SimpleJSON: the library can't be had here and the game names it in usings only; a namespace with no type is not in the assembly, so it holds one internal type.
namespace SimpleJSON
{
	internal static class NamedByUsings
	{
	}
}
