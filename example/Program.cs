using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (loads the scene, runs the frames) and reads the player's
/// commands from stdin, or from the file given as argument (Commands).
/// Settings: PERSISTENT_DATA_PATH (saves, prefs, pictures; default "save/" in the current folder),
/// RANDOM_SEED (UnityEngine.Random; default: a new one each run), GAME_SERVER_DIR (the folder the
/// game's server answers from, read by the ServerManager stand-in).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
		if (string.IsNullOrEmpty(persistentDataPath))
			persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

		int seed;
		if (!int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out seed))
			seed = Environment.TickCount;

		Engine.Reset(Path.GetFullPath(persistentDataPath), seed);
		Engine.LoadScene(Scene.Build);

		var commands = new Commands(Console.Out);
		if (args.Length > 0)
		{
			using (StreamReader reader = File.OpenText(args[0]))
				commands.RunAll(reader);
		}
		else
		{
			commands.RunAll(Console.In);
		}
		return 0;
	}
}
