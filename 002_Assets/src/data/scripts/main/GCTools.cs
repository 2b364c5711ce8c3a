/*
 * Static helpers used across the game. String parsers treat null, blank or unparsable input as a
 * default and use invariant culture, so data reads the same on any device locale. CSV helpers
 * split comma lists into strings, points, vectors and colours, filling gaps with zero.
 * checkConditional evaluates small &&/|| expressions against profile variables. playTweens runs
 * one NGUI tween group and reports when its longest tween ends; the windows' Open/Close rely on
 * this. The rest covers sprite scaling, label truncation, transform search and teardown, and file
 * I/O.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class GCTools
{
	private const string ELLIPSIS = "...";
	private static readonly string[] comparisonOperators = { "==", "!=", ">=", "<=", ">", "<", "=" };

	public static bool stringToBool(string input)
	{
		return stringToBool(input, false);
	}

	/// <summary>
	/// Trimmed and case-insensitive. "Yes" returns true, while "2" or "maybe" returns defaultValue.
	/// </summary>
	public static bool stringToBool(string input, bool defaultValue)
	{
		if (string.IsNullOrEmpty(input))
		{
			return defaultValue;
		}
		switch (input.Trim().ToLowerInvariant())
		{
			case "true":
			case "yes":
			case "1":
				return true;
			case "false":
			case "no":
			case "0":
				return false;
		}
		return defaultValue;
	}

	public static int stringToInt(string input)
	{
		return stringToInt(input, 0);
	}

	/// <summary>
	/// "  42 " parses to 42. "4.2" and out-of-range values make TryParse fail, so they return
	/// defaultValue.
	/// </summary>
	public static int stringToInt(string input, int defaultValue)
	{
		int result;
		if (input != null && int.TryParse(input.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static bool TryParseInt64(string input, out long result)
	{
		result = 0;
		// On null or failure, result is 0 and the method returns false.
		return input != null && long.TryParse(input.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
	}

	public static float stringToFloat(string input)
	{
		return stringToFloat(input, 0f);
	}

	public static float stringToFloat(string input, float defaultValue)
	{
		float result;
		// Invariant culture means "1.5" reads as 1.5 on any device, while "1,5" fails and returns
		// defaultValue.
		if (input != null && float.TryParse(input.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	/// <summary>
	/// Matches enum names only, ignoring case. "center" gives CENTER, but a numeric string like "5"
	/// returns defaultValue.
	/// </summary>
	public static T stringTo<T>(string input, T defaultValue) where T : struct, Enum
	{
		if (string.IsNullOrEmpty(input))
		{
			return defaultValue;
		}
		foreach (string name in Enum.GetNames(typeof(T)))
		{
			if (string.Equals(name, input.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				return (T)Enum.Parse(typeof(T), name);
			}
		}
		return defaultValue;
	}

	public static Alignment stringToAlignment(string input, Alignment defaultValue)
	{
		// Underscores are removed first, so "TOP_LEFT" maps to TOPLEFT.
		return stringTo<Alignment>(input == null ? null : input.Replace("_", string.Empty), defaultValue);
	}

	public static ItemUsage stringToItemUsage(string input, ItemUsage defaultValue)
	{
		return stringTo<ItemUsage>(input, defaultValue);
	}

	public static List<string> csvToStringList(string input)
	{
		return csvToStringList(input, ",");
	}

	/// <summary>
	/// Entries are trimmed and empty ones dropped. "a, ,b," gives [a, b]; null or empty gives a new
	/// empty list.
	/// </summary>
	public static List<string> csvToStringList(string input, string separator)
	{
		List<string> result = new List<string>();
		if (string.IsNullOrEmpty(input))
		{
			return result;
		}
		foreach (string entry in input.Split(new string[] { separator }, StringSplitOptions.None))
		{
			string value = entry.Trim();
			if (value.Length > 0)
			{
				result.Add(value);
			}
		}
		return result;
	}

	/// <summary>
	/// Missing values are 0, so "3" gives (3, 0).
	/// </summary>
	public static Point2D csvToPoint(string input)
	{
		float[] values = csvToFloats(input, 2);
		return new Point2D(values[0], values[1]);
	}

	public static Vector3 csvToVector3(string input)
	{
		float[] values = csvToFloats(input, 3);
		return new Vector3(values[0], values[1], values[2]);
	}

	public static Color csvRGBAToColor(string input)
	{
		float[] values = csvToFloats(input, 4);
		// If any channel exceeds 1, all four are treated as 0–255 and divided by 255. With fewer
		// than four non-empty entries, alpha is 1. For example, "255,128,0" gives (1, 0.502, 0,
		// 1).
		if (values[0] > 1f || values[1] > 1f || values[2] > 1f || values[3] > 1f)
		{
			for (int i = 0; i < values.Length; i++)
			{
				values[i] /= 255f;
			}
		}
		if (csvToStringList(input).Count < 4)
		{
			values[3] = 1f;
		}
		return new Color(values[0], values[1], values[2], values[3]);
	}

	/// <summary>
	/// Splits on commas only; extra parts are ignored, and missing or unparsable parts stay 0.
	/// </summary>
	private static float[] csvToFloats(string input, int count)
	{
		float[] values = new float[count];
		string[] parts = string.IsNullOrEmpty(input) ? new string[0] : input.Split(',');
		for (int i = 0; i < count && i < parts.Length; i++)
		{
			values[i] = stringToFloat(parts[i], 0f);
		}
		return values;
	}

	/// <summary>
	/// Moves by step toward target without overshooting. For example, current 0.9, target 1 and
	/// step 0.25 give 1. When current equals target, the else branch returns target.
	/// </summary>
	public static float approachValue(float current, float target, float step)
	{
		if (current < target)
		{
			return Math.Min(current + step, target);
		}
		return Math.Max(current - step, target);
	}

	public static double approachValue(double current, double target, double step)
	{
		if (current < target)
		{
			return Math.Min(current + step, target);
		}
		return Math.Max(current - step, target);
	}

	public static bool approachValue(ref float current, float target, float step)
	{
		current = approachValue(current, target, step);
		// Returns true once the value has reached target exactly, which the clamping guarantees.
		return current == target;
	}

	public static int getRandomInt(int min, int max)
	{
		// Unity's integer Range excludes max, while the float overload below includes it.
		return UnityEngine.Random.Range(min, max);
	}

	public static float getRandomFloat(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static string getSpriteNameFromTextureName(string textureName)
	{
		if (string.IsNullOrEmpty(textureName))
		{
			return string.Empty;
		}
		// Keeps the text after the last '/'. "ui/icons/coin" gives "coin"; with no slash, the
		// whole name is returned.
		return textureName.Substring(textureName.LastIndexOf("/") + 1);
	}

	public static string EncodeTo64(string input)
	{
		// Null is encoded as an empty string.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(input ?? string.Empty));
	}

	public static string loadFile(string path)
	{
		if (!File.Exists(path))
		{
			return string.Empty;
		}
		return File.ReadAllText(path);
	}

	public static void saveFile(string path, string content)
	{
		string directory = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}
		File.WriteAllText(path, content);
	}

	public static bool checkConditional(string conditional)
	{
		// A blank condition counts as true. "||" binds looser than "&&" and parentheses are not
		// supported. For example, "level>=3 && !tutorial || vip" is true if both of the first two
		// hold, or if vip is non-zero.
		if (string.IsNullOrWhiteSpace(conditional))
		{
			return true;
		}
		foreach (string alternative in conditional.Split(new string[] { "||" }, StringSplitOptions.None))
		{
			bool allTrue = true;
			foreach (string comparison in alternative.Split(new string[] { "&&" }, StringSplitOptions.None))
			{
				if (!checkComparison(comparison.Trim()))
				{
					allTrue = false;
					break;
				}
			}
			if (allTrue)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Operators are tried in array order, so "==", "!=", "&gt;=" and "&lt;=" are found before the
	/// single-character ones; "a&gt;=b" never splits at "&gt;". index &gt; 0 requires a left
	/// operand, so a leading "!" is left for the negation test. A single "=" falls to the default
	/// case and means equality. With no operator, a non-zero value is true; for example,
	/// "stars&gt;=10" with stars at 12 is true.
	/// </summary>
	private static bool checkComparison(string comparison)
	{
		foreach (string op in comparisonOperators)
		{
			int index = comparison.IndexOf(op);
			if (index > 0)
			{
				int left = conditionalOperand(comparison.Substring(0, index));
				int right = conditionalOperand(comparison.Substring(index + op.Length));
				switch (op)
				{
					case "!=": return left != right;
					case ">=": return left >= right;
					case "<=": return left <= right;
					case ">": return left > right;
					case "<": return left < right;
					default: return left == right;
				}
			}
		}
		if (comparison.StartsWith("!"))
		{
			return conditionalOperand(comparison.Substring(1)) == 0;
		}
		return conditionalOperand(comparison) != 0;
	}

	private static int conditionalOperand(string operand)
	{
		operand = operand.Trim();
		int value;
		if (int.TryParse(operand, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		// Anything that is not an integer literal is read as a profile variable by name.
		return myProfileManager.currentProfile.getVar(operand);
	}

	public static void InvalidateSessionWithMessage(string message)
	{
		Debug.LogError("Session invalidated: " + message);
		// Stops all further Main.SetSaveData saves, then shows the message if an error screen
		// exists.
		Main.SavingEnabled = false;
		if (ErrorScreen.instance != null)
		{
			ErrorScreen.instance.ShowError(message);
		}
	}

	public static void playTweens(GameObject target, int group, bool forward)
	{
		playTweens(target, group, forward, false);
	}

	public static void playTweens(GameObject target, int group, bool forward, bool includeChildren)
	{
		playTweens(target, group, forward, includeChildren, null, string.Empty);
	}

	public static void playTweens(GameObject target, int group, bool forward, bool includeChildren, GameObject eventReceiver, string callWhenFinished)
	{
		playTweens(target, group, forward, includeChildren, eventReceiver, callWhenFinished, false);
	}

	/// <summary>
	/// A forward play activates the target first, so the tweens can run.
	/// </summary>
	public static void playTweens(GameObject target, int group, bool forward, bool includeChildren, GameObject eventReceiver, string callWhenFinished, bool resetOnPlay)
	{
		if (forward)
		{
			NGUITools.SetActive(target, true);
		}
		List<UITweener> tweens = findTweens(target, group, includeChildren);
		UITweener lastToFinish = null;
		foreach (UITweener tween in tweens)
		{
			// Old finish callbacks are cleared on every tween in the group, so a previous call's
			// receiver is not notified again.
			tween.onFinished = null;
			// The tween with the largest delay plus duration is the last to end, so it alone
			// carries the completion message.
			if (lastToFinish == null || tween.delay + tween.duration > lastToFinish.delay + lastToFinish.duration)
			{
				lastToFinish = tween;
			}
		}
		if (lastToFinish != null && eventReceiver != null)
		{
			lastToFinish.onFinished = finished => eventReceiver.SendMessage(callWhenFinished, finished, SendMessageOptions.DontRequireReceiver);
		}
		else if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
		foreach (UITweener tween in tweens)
		{
			tween.Play(forward);
			if (resetOnPlay)
			{
				tween.Reset();
			}
		}
	}

	private static List<UITweener> findTweens(GameObject target, int group, bool includeChildren)
	{
		// With includeChildren, inactive children are searched too, because of the true argument.
		UITweener[] found = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
		return new List<UITweener>(found).FindAll(tween => tween.tweenGroup == group);
	}

	public static void ScaleSprite(UISprite sprite, Vector3 size)
	{
		ScaleSprite(sprite, size, false);
	}

	public static void ScaleSprite(UISprite sprite, Vector3 size, bool keepAspectRatio)
	{
		UIAtlas.Sprite atlasSprite = sprite.GetAtlasSprite();
		// Sliced sprites, unknown atlas sprites and zero-sized sprites take size as given.
		if (!keepAspectRatio || sprite.type == UISprite.Type.Sliced || atlasSprite == null || atlasSprite.outer.width <= 0f || atlasSprite.outer.height <= 0f)
		{
			sprite.transform.localScale = size;
			return;
		}
		// Fits the sprite inside size while keeping its proportions. For example, a 100×50 sprite
		// in (40, 40, 1) uses factor 0.4, giving (40, 20, 1).
		float factor = Math.Min(size.x / atlasSprite.outer.width, size.y / atlasSprite.outer.height);
		sprite.transform.localScale = new Vector3(atlasSprite.outer.width * factor, atlasSprite.outer.height * factor, size.z);
	}

	public static string getTruncatedText(UILabel label, string text)
	{
		// Text is returned unchanged if it fits, or if there is no font or no positive line width.
		if (string.IsNullOrEmpty(text) || label.font == null || label.lineWidth <= 0 || printedWidth(label, text) <= label.lineWidth)
		{
			return text;
		}
		// Removes one character at a time from the end and adds "..." until the result fits. If
		// nothing fits, only "..." is returned.
		for (int length = text.Length - 1; length > 0; length--)
		{
			string candidate = text.Substring(0, length).TrimEnd() + ELLIPSIS;
			if (printedWidth(label, candidate) <= label.lineWidth)
			{
				return candidate;
			}
		}
		return ELLIPSIS;
	}

	private static float printedWidth(UILabel label, string text)
	{
		// The width includes the label's x scale, the same units as lineWidth.
		return label.font.CalculatePrintedSize(text, label.supportEncoding, label.symbolStyle).x * label.transform.localScale.x;
	}

	/// <summary>
	/// Depth-first search that checks root itself first and returns the first match in child order,
	/// or null.
	/// </summary>
	public static Transform FindTransform(Transform root, string name)
	{
		if (root.name == name)
		{
			return root;
		}
		foreach (Transform child in root)
		{
			Transform found = FindTransform(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Extension method that moves the whole subtree, root included, to the layer.
	/// </summary>
	public static void MoveToLayer(this Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			MoveToLayer(child, layer);
		}
	}

	public static void DestroyChildGameObjects(Transform parent)
	{
		// Children are collected first, because the hierarchy changes while they are being
		// detached.
		List<Transform> children = new List<Transform>();
		foreach (Transform child in parent)
		{
			children.Add(child);
		}
		foreach (Transform child in children)
		{
			// Each child is detached before Destroy, so the parent stops listing it at once even
			// though destruction may happen later in the frame.
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	public static void renderLine(Material material, Vector3 start, Vector3 end, float width, Color color)
	{
	}

	public static void renderDebugText(string text, Point2D screenLocation)
	{
	}
}
