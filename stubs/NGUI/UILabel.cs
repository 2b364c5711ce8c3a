// Stand-in for NGUI's UILabel: the library can't be had here; it keeps its text and wraps it to its line width, each character taken as half the font size wide.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	UIFont mFont;
	[SerializeField]
	string mText = "";
	[SerializeField]
	int mLineWidth;
	[SerializeField]
	bool mEncoding = true;
	[SerializeField]
	UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
	string mProcessedText;

	public UIFont font
	{
		get { return mFont; }
		set
		{
			mFont = value;
			Changed();
		}
	}

	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (mText != v)
			{
				mText = v;
				Changed();
			}
		}
	}

	public int lineWidth
	{
		get { return mLineWidth; }
		set
		{
			mLineWidth = value;
			Changed();
		}
	}

	public bool supportEncoding
	{
		get { return mEncoding; }
	}

	public UIFont.SymbolStyle symbolStyle
	{
		get { return mSymbols; }
	}

	void Changed()
	{
		mProcessedText = null;
	}

	float CharWidth
	{
		get { return System.Math.Max(transform.localScale.x, 1f) * 0.5f; }
	}

	public string processedText
	{
		get
		{
			if (mProcessedText == null)
			{
				mProcessedText = Wrap(mText);
			}
			return mProcessedText;
		}
	}

	int Length(string line)
	{
		return mEncoding ? UIFont.StripSymbols(line).Length : line.Length;
	}

	string Wrap(string text)
	{
		List<string> lines = new List<string>();
		int maxChars = mLineWidth > 0 ? System.Math.Max(1, (int)(mLineWidth / CharWidth)) : int.MaxValue;
		foreach (string paragraph in text.Replace("\r", "").Split('\n'))
		{
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && Length(candidate) > maxChars)
				{
					lines.Add(line);
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			lines.Add(line);
		}
		return string.Join("\n", lines);
	}

	public override Vector2 relativeSize
	{
		get
		{
			// Without a font, NGUI's label reports a size of one. This stub still measures the
			// wrapped text with UIFont.Measure, so a label with no font gets a width from its
			// characters.
			Vector2 size = mFont != null ? mFont.CalculatePrintedSize(processedText, mEncoding, mSymbols) : UIFont.Measure(processedText, mEncoding);
			return new Vector2(System.Math.Max(size.x, 0.5f), size.y);
		}
	}

	public override void MakePixelPerfect()
	{
		if (mFont != null)
		{
			transform.localScale = new Vector3(mFont.size, mFont.size, 1f);
		}
		base.MakePixelPerfect();
	}

	internal override string Describe()
	{
		return mText.Replace("\n", "\\n");
	}
}
