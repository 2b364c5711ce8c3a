/*
 * Console.Out is process-wide, so test parallelism is off. Engine captures each test's console in
 * log, and its Dispose destroys new root objects and restores the console. Game_Booted boots the
 * game once for the "Game" collection, and GameTest.Visit changes scene through the in-game
 * console. Play sends newline-separated commands to Program.Run and returns only what those
 * commands print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Engine : IDisposable
{
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Field initializers run before the constructor body, so these roots are noted before any test
	/// input. Dispose spares a root only by its name.
	/// </summary>
	readonly List<GameObject> before = Host.Roots();
	protected readonly StringWriter log = new StringWriter();

	protected Engine()
	{
		Console.SetOut(log);
	}

	protected static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		TextWriter previous = Console.Out;
		Console.SetOut(output);
		Program.Run(new StringReader(commands));
		Console.SetOut(previous);
		return output.ToString();
	}

	public void Dispose()
	{
		foreach (GameObject go in Host.Roots())
		{
			if (!before.Exists(b => b.name == go.name))
			{
				UnityEngine.Object.DestroyImmediate(go);
			}
		}
		Host.Step = 1f / 30f;
		Console.SetOut(console);
	}
}

public class Game_Booted
{
	public readonly string bootLog;
	public readonly string firstScene;

	public Game_Booted()
	{
		Environment.SetEnvironmentVariable("GAME_APP_ID", "mobiletest");
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory("saves").FullName);
		StringWriter output = new StringWriter();
		TextWriter previous = Console.Out;
		Console.SetOut(output);
		Boot.Start();
		Host.Frames(150);
		Program.Run(new StringReader("type ?"));
		Console.SetOut(previous);
		bootLog = output.ToString();
		firstScene = Game.current.currentScene.id;
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<Game_Booted>
{
}

[Collection("Game")]
public abstract class GameTest : Engine
{
	protected static string Visit(string scene)
	{
		string visit = "key C\nframes 30\ntype changescene " + scene + "\nkey Return\nframes 150";
		string output = Play(visit);
		// Retried once if the id does not end with the path's last part. For "episode_0/hob" the
		// id must end in "hob", as "episode_0/scene_hob" does.
		if (!Game.current.currentScene.id.EndsWith(scene.Substring(scene.LastIndexOf('/') + 1)))
		{
			output += Play(visit);
		}
		return output;
	}
}
