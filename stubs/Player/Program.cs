// The host's part of Unity: it starts the game, runs frames and passes it the commands read from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads commands one per line from input, echoes each, and turns it into simulated pointer, key or
/// typed input, direct messages, new objects or a printed hierarchy, stepping Host frames between
/// input changes; an exception from any command is printed and the loop goes on to the next line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Boot.Start();
		Run(Console.In);
		return 0;
	}

	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				Execute(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("player: " + e.Message);
			}
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			throw new ArgumentException("no active GameObject at " + path);
		}
		return go;
	}

	public static void Execute(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int quote = line.IndexOf('"');
		if (quote > 0 && line.IndexOf('"', quote + 1) > quote)
		{
			int end = line.IndexOf('"', quote + 1);
			string rest = line.Substring(end + 1).Trim();
			words = (line.Substring(0, quote).Trim() + "\n" + line.Substring(quote + 1, end - quote - 1) + (rest.Length > 0 ? "\n" + rest.Replace(' ', '\n') : "")).Split('\n');
		}
		switch (words[0])
		{
			case "frames":
				Host.Frames(int.Parse(words[1]));
				break;
			case "click":
				// Unity's Input has no SetPointer, SetKey or Type and only reports device state;
				// these setters belong to this stub.
				Input.SetPointer(Number(words[1]), Number(words[2]), true);
				Host.Frame();
				Input.SetPointer(Number(words[1]), Number(words[2]), false);
				Host.Frame();
				break;
			case "drag":
				Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
				break;
			case "tap":
				GameObject target = Find(words[1]);
				Collider hit = target.GetComponent<Collider>();
				if (hit == null || hit.enabled)
				{
					target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				}
				Host.Frame();
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				Input.SetKey(key, true);
				if (words[1].Length == 1)
				{
					Input.Type(words[1].ToLowerInvariant());
				}
				else if (key == KeyCode.Return || key == KeyCode.Backspace)
				{
					Input.Type(key == KeyCode.Return ? "\n" : "\b");
				}
				Host.Frame();
				Input.SetKey(key, false);
				break;
			case "type":
				foreach (char c in line.Substring(line.IndexOf(' ') + 1))
				{
					Input.Type(c.ToString());
					Host.Frame();
				}
				break;
			case "send":
				if (words.Length > 3)
				{
					Find(words[1]).SendMessage(words[2], string.Join(" ", words, 3, words.Length - 3));
				}
				else
				{
					Find(words[1]).SendMessage(words[2]);
				}
				break;
			case "add":
				GameObject added = new GameObject(words[1]);
				for (int i = 2; i < words.Length; i++)
				{
					added.AddComponent(words[i]);
				}
				break;
			case "tree":
				StringBuilder text = new StringBuilder();
				if (words.Length > 1)
				{
					Tree(Find(words[1]).transform, 0, text);
				}
				else
				{
					foreach (GameObject root in Host.Roots())
					{
						Tree(root.transform, 0, text);
					}
				}
				Console.Write(text);
				break;
			default:
				Console.WriteLine("player: unknown command " + words[0]);
				break;
		}
	}

	static void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 5;
		Input.SetPointer(x1, y1, true);
		Host.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Input.SetPointer(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, true);
			Host.Frame();
		}
		Input.SetPointer(x2, y2, false);
		Host.Frame();
	}

	static void Tree(Transform t, int depth, StringBuilder text)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(new string(' ', depth * 2)).Append(t.name).Append(" [");
		bool first = true;
		foreach (Component c in t.gameObject.GetComponents(typeof(Component)))
		{
			if (c is Transform)
			{
				continue;
			}
			text.Append(first ? "" : ", ").Append(c.GetType().Name);
			string detail = c.Describe();
			if (!string.IsNullOrEmpty(detail))
			{
				text.Append(" \"").Append(detail).Append('"');
			}
			first = false;
		}
		text.Append("]\n");
		foreach (Transform child in t)
		{
			Tree(child, depth + 1, text);
		}
	}
}
