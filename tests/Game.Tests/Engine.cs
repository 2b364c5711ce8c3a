using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Engine : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected Engine()
	{
		Console.SetOut(log);
		Time.time = 0f;
	}

	protected static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		TextWriter before = Console.Out;
		Console.SetOut(output);
		Program.Run(new StringReader(commands));
		Console.SetOut(before);
		return output.ToString();
	}

	public void Dispose()
	{
		foreach (GameObject go in Host.Roots())
		{
			UnityEngine.Object.DestroyImmediate(go);
		}
		Host.Step = 1f / 30f;
		Console.SetOut(console);
	}
}
