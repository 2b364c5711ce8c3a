// Stand-in for NGUI's UIFont: the library can't be had here; it keeps its pixel size and material, and measures text as if each character were half as wide as the font is high.
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle
	{
		Uncolored = 1,
	}

	public int size = 16;

	public static string StripSymbols(string text)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			int end = text[i] == '[' ? text.IndexOf(']', i) : -1;
			if (end > i && (end - i == 2 && text[i + 1] == '-' || end - i == 7))
			{
				i = end;
				continue;
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	public static Vector2 Measure(string text, bool encoding)
	{
		string[] lines = (text ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = System.Math.Max(longest, (encoding ? StripSymbols(line) : line).Length);
		}
		return new Vector2(longest * 0.5f, lines.Length);
	}

	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		return Measure(text, encoding);
	}
}
