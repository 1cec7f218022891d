using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using System.Text;
using UnityEngine;

/// <summary>
/// One game for a test, started as a fresh app: the example's scene built in its own persistent
/// folder (a new temporary one unless given) with a fixed seed, played by the example's commands.
///
/// The game keeps its state in statics (managers, events, the engine), as Unity games do, so each
/// harness loads the game's assemblies (Stubs, Game, Example and this one) anew, in a load context
/// of its own. Code that reads or changes the game must run in there: pass it as a lambda to Eval
/// or Do, e.g. <c>game.Eval(() =&gt; MoneyManager.coins)</c>. The lambda may use plain values of the
/// test (numbers, strings) but not the harness or game objects, and it returns plain values
/// (compare enums by ToString()). Outside Eval and Do the game's types are never started.
/// </summary>
public sealed class GameHarness : IDisposable
{
	static readonly string[] GAME_ASSEMBLIES = { "Stubs", "Game", "Example", "Game.Tests", "System.Runtime.Serialization.Formatters" };

	readonly GameContext _context;
	readonly Assembly _tests;
	readonly StringBuilder _output = new StringBuilder();
	readonly StringBuilder _log = new StringBuilder();
	readonly object _commands;
	bool _ownsFolder;

	public string persistentDataPath { get; private set; }
	public int seed { get; private set; }

	/// <summary>Everything the commands printed so far.</summary>
	public string output { get { return _output.ToString(); } }

	/// <summary>What the game logged so far (stderr: Debug.Log, errors, exceptions).</summary>
	public string log { get { return _log.ToString(); } }

	/// <summary>
	/// Starts the game: a fresh temporary persistent folder unless one is given (an existing one
	/// goes on from its saved game), and the scene loaded.
	/// </summary>
	public GameHarness(int seed = 1, string persistentDataPath = null)
	{
		this.seed = seed;
		if (persistentDataPath == null)
		{
			persistentDataPath = Path.Combine(Path.GetTempPath(), "brian-tests", Guid.NewGuid().ToString("N"));
			_ownsFolder = true;
		}
		this.persistentDataPath = persistentDataPath;
		Directory.CreateDirectory(persistentDataPath);

		_context = new GameContext();
		_tests = _context.LoadFromAssemblyName(new AssemblyName("Game.Tests"));
		_commands = InGame("Start", persistentDataPath, seed, new StringWriter(_output));
	}

	/// <summary>
	/// Runs the command lines (as typed in the example) and returns what they printed.
	/// </summary>
	public string Run(params string[] commands)
	{
		int start = _output.Length;
		foreach (string line in commands)
			InGame("Run", _commands, line);
		return _output.ToString(start, _output.Length - start);
	}

	/// <summary>
	/// Skips the tutorials (the scene starts again) and waits for the bottom buttons to slide in.
	/// Brian lands some two seconds later.
	/// </summary>
	public GameHarness SkipTutorial()
	{
		Run("wait 1", "tap UIRoot/UITop/SkipTutorialButton", "wait 2");
		return this;
	}

	/// <summary>
	/// Ends the tutorials before the given one ("Hygene", "Sleep", "Hunger", "Sickness"), so that
	/// its need comes first.
	/// </summary>
	public void EndTutorialsBefore(string tutorial)
	{
		Do(() =>
		{
			for (TutorialType t = TutorialType.Boredom; t.ToString() != tutorial; t++)
				TutorialManager.EndTutorialByType(t);
		});
	}

	/// <summary>
	/// Quits this game (saving it), disposes it and starts the app again on the same folder and
	/// seed; the new harness owns the folder from then on.
	/// </summary>
	public GameHarness Restart()
	{
		if (!(bool)InGame("IsQuit", _commands))
			Run("quit");
		bool ownsFolder = _ownsFolder;
		_ownsFolder = false;
		Dispose();
		var next = new GameHarness(seed, persistentDataPath);
		next._ownsFolder = ownsFolder;
		return next;
	}

	/// <summary>
	/// What the game printed on the console (toasts, links, the share sheet) while the commands ran.
	/// </summary>
	public string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Run(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>
	/// Runs the lambda in the game and returns its (plain) value.
	/// </summary>
	public T Eval<T>(Func<T> f)
	{
		return (T)Invoke(f);
	}

	/// <summary>
	/// Runs the lambda in the game.
	/// </summary>
	public void Do(Action a)
	{
		Invoke(a);
	}

	public void Dispose()
	{
		_context.Unload();
		if (_ownsFolder)
		{
			try
			{
				Directory.Delete(persistentDataPath, true);
			}
			catch (IOException)
			{
			}
		}
	}

	#region In the game

	/// <summary>
	/// Calls one of the InGameCalls methods in the game's copy of this assembly.
	/// </summary>
	object InGame(string method, params object[] args)
	{
		Type type = _tests.GetType(typeof(InGameCalls).FullName, true);
		MethodInfo m = type.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
		return Call(m, null, args);
	}

	object Invoke(Delegate d)
	{
		MethodBase method = _tests.ManifestModule.ResolveMethod(d.Method.MetadataToken);
		object target = null;
		if (!method.IsStatic)
			target = CopyTarget(d.Target, method.DeclaringType);
		return Call(method, target, new object[0]);
	}

	/// <summary>
	/// The lambda's closure, rebuilt in the game: captured plain values are copied.
	/// </summary>
	static object CopyTarget(object source, Type type)
	{
		object copy = RuntimeHelpers.GetUninitializedObject(type);
		if (source == null)
			return copy;
		foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			object value = field.GetValue(source);
			FieldInfo target = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (value != null && !target.FieldType.IsInstanceOfType(value))
				throw new InvalidOperationException("GameHarness: the lambda uses '" + field.Name + "' (" + field.FieldType.Name +
					"), which does not live in the game; copy what it needs into plain local values first");
			target.SetValue(copy, value);
		}
		return copy;
	}

	/// <summary>
	/// Calls into the game with its load context current (for reflection and BinaryFormatter) and
	/// its stderr captured.
	/// </summary>
	object Call(MethodBase method, object target, object[] args)
	{
		TextWriter error = Console.Error;
		var log = new StringWriter(_log);
		Console.SetError(log);
		try
		{
			using (_context.EnterContextualReflection())
			{
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
		finally
		{
			log.Flush();
			Console.SetError(error);
		}
	}

	#endregion

	/// <summary>
	/// The game's assemblies, loaded for one harness; everything else is shared with the test.
	/// </summary>
	sealed class GameContext : AssemblyLoadContext
	{
		public GameContext() : base("game", true)
		{
		}

		protected override Assembly Load(AssemblyName name)
		{
			if (Array.IndexOf(GAME_ASSEMBLIES, name.Name) < 0)
				return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}
}

/// <summary>
/// What the harness calls in the game (in the game's copy of this assembly).
/// </summary>
public static class InGameCalls
{
	public static object Start(string persistentDataPath, int seed, TextWriter output)
	{
		Engine.Reset(persistentDataPath, seed);
		Engine.LoadScene(Scene.Build);
		return new Commands(output);
	}

	public static void Run(object commands, string line)
	{
		((Commands)commands).Run(line);
	}

	public static bool IsQuit(object commands)
	{
		return ((Commands)commands).isQuit;
	}
}
