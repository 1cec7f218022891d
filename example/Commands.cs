using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands a player plays with, one per line ('#' at the start or after a space starts a comment):
///   wait S            run the game for S seconds
///   clock S           S seconds of real time pass with no frames (time away)
///   tap PATH          a touch on the object (under the UIRoot: NGUI press and click)
///   drag PATH DX DY [S]  press on the object, move DX, DY world units over S seconds (0.5), release
///                     (both refuse an object out of its camera's view)
///   key NAME          press and release a key (Escape is back)
///   type PATH TEXT    the text typed into the input field (its onChange runs)
///   show              the screen as text
///   quit              the game quits (OnApplicationQuit, saves), no more commands are read
/// PATH is an object's name or a path of names from a root ("UIRoot/UIBottom/MenuButton");
/// clones are "Name(Clone)"; the first active match wins. Each command is echoed as "> command";
/// an unknown command or path prints an error line and the next command runs.
/// "Name#N" in a path is the N-th active of the same-named siblings ("Grid/Item#3").
/// </summary>
public class Commands
{
	const float FRAME = 1f / 30f;
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	readonly TextWriter _output;

	public Commands(TextWriter output)
	{
		_output = output;
	}

	/// <summary>True once quit ran, or the game quit by itself.</summary>
	public bool isQuit { get { return Engine.QuitRequested; } }

	/// <summary>
	/// Reads and runs every command until the input ends or the game quits. At the end of the input
	/// the game quits as a closed app does, so that its progress is saved.
	/// </summary>
	public void RunAll(TextReader input)
	{
		string line;
		while (!isQuit && (line = input.ReadLine()) != null)
			Run(line);
		if (!isQuit)
			Engine.Quit();
	}

	/// <summary>
	/// Runs one command line.
	/// </summary>
	public void Run(string line)
	{
		// A '#' inside a name picks a sibling ("Item#3"); at the start or after a space it starts a comment.
		int comment = line.IndexOf('#');
		while (comment > 0 && !char.IsWhiteSpace(line[comment - 1]))
			comment = line.IndexOf('#', comment + 1);
		if (comment >= 0)
			line = line.Substring(0, comment);
		line = line.Trim();
		if (line.Length == 0)
			return;

		_output.WriteLine("> " + line);
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0].ToLowerInvariant())
			{
				case "wait":
					Engine.Run(Number(rest));
					break;
				case "clock":
					Engine.AdvanceClock(Number(rest));
					break;
				case "tap":
					Tap(Find(rest));
					break;
				case "drag":
					Drag(words);
					break;
				case "key":
					// Down during the next frame, up during the one after.
					Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					Engine.Frame();
					Engine.Frame();
					break;
				case "type":
					Type(words, rest);
					break;
				case "show":
					_output.Write(Show());
					break;
				case "quit":
					Engine.Quit();
					break;
				default:
					Error("unknown command '" + words[0] + "' (wait, clock, tap, drag, key, type, show, quit)");
					break;
			}
		}
		catch (CommandException ex)
		{
			Error(ex.Message);
		}
		catch (ArgumentException ex)
		{
			Error(ex.Message);
		}
		catch (Exception ex)
		{
			// As in Unity's console: the game's exception is logged and play goes on.
			Debug.LogError("Commands:Run - " + ex);
			Error(ex.GetType().Name + ": " + ex.Message);
		}
	}

	void Error(string message)
	{
		_output.WriteLine("error: " + message);
	}

	static float Number(string text)
	{
		float value;
		if (!float.TryParse(text, NumberStyles.Float, Invariant, out value))
			throw new CommandException("not a number: '" + text + "'");
		return value;
	}

	#region Touches

	/// <summary>
	/// Under the UIRoot NGUI delivers the touch (press, release, click: its UIButton runs).
	/// Elsewhere the pointer goes to the object's screen point, is pressed for a frame and
	/// released for a frame.
	/// </summary>
	void Tap(GameObject go)
	{
		OnScreenOrRefuse(go);
		if (IsUI(go))
		{
			UICamera.Tap(go);
			return;
		}
		Engine.PointerMove(ScreenPoint(go.transform.position));
		Engine.PointerDown();
		Engine.Frame();
		Engine.PointerUp();
		Engine.Frame();
	}

	/// <summary>
	/// drag PATH DX DY [S]: press on the object, move the pointer DX, DY world units in steady
	/// steps, one a frame, over S seconds (0.5), then release.
	/// </summary>
	void Drag(string[] words)
	{
		int numbers = 0;
		float ignored;
		for (int i = words.Length - 1; i >= 1 && numbers < 3; i--)
		{
			if (!float.TryParse(words[i], NumberStyles.Float, Invariant, out ignored))
				break;
			numbers++;
		}
		// A name made of digits leaves two numbers for DX DY.
		if (numbers == 3 && words.Length == 4)
			numbers = 2;
		if (numbers < 2 || words.Length - numbers < 2)
			throw new CommandException("usage: drag PATH DX DY [SECONDS]");

		string path = string.Join(" ", words, 1, words.Length - 1 - numbers);
		int first = words.Length - numbers;
		float dx = Number(words[first]);
		float dy = Number(words[first + 1]);
		float seconds = numbers == 3 ? Number(words[first + 2]) : 0.5f;

		GameObject go = Find(path);
		OnScreenOrRefuse(go);
		Vector3 start = go.transform.position;
		int steps = Math.Max(1, (int)Math.Round(seconds / FRAME));

		Engine.PointerMove(ScreenPoint(start));
		Engine.PointerDown();
		Engine.Frame();
		for (int i = 1; i <= steps; i++)
		{
			float t = (float)i / steps;
			Engine.PointerMove(ScreenPoint(start + new Vector3(dx * t, dy * t, 0f)));
			Engine.Frame();
		}
		Engine.PointerUp();
		Engine.Frame();
	}

	/// <summary>
	/// No player can touch what is out of its camera's view.
	/// </summary>
	static void OnScreenOrRefuse(GameObject go)
	{
		if (!OnScreen(go))
			throw new CommandException("'" + PathOf(go.transform) + "' is off screen");
	}

	/// <summary>
	/// type PATH TEXT: the input field's value becomes TEXT and its onChange runs, as NGUI does
	/// when the player types.
	/// </summary>
	static void Type(string[] words, string rest)
	{
		if (words.Length < 2)
			throw new CommandException("usage: type PATH TEXT");
		UIInput input = Find(words[1]).GetComponent<UIInput>();
		if (input == null)
			throw new CommandException("no input field at '" + words[1] + "'");
		input.value = rest.Substring(words[1].Length).Trim();
		EventDelegate.Execute(input.onChange);
	}

	static Vector3 ScreenPoint(Vector3 world)
	{
		Camera camera = Camera.main;
		if (camera == null)
			throw new CommandException("no main camera");
		return camera.WorldToScreenPoint(world);
	}

	#endregion

	#region Paths

	/// <summary>
	/// The first active object matching the path: its name alone, or names from a root down.
	/// A path may also start at any object ("UIBottom/MenuButton"). Roots are searched depth-first.
	/// "Name#N" is the N-th active of the same-named siblings ("Grid/Item#3").
	/// </summary>
	public static GameObject Find(string path)
	{
		if (string.IsNullOrEmpty(path))
			throw new CommandException("no path given");
		string[] names = path.Split('/');
		foreach (GameObject root in Engine.Roots)
		{
			GameObject found = Find(root.transform, names);
			if (found != null)
				return found;
		}
		throw new CommandException("no active object '" + path + "'");
	}

	static GameObject Find(Transform t, string[] names)
	{
		if (!t.gameObject.activeInHierarchy)
			return null;
		if (Matches(t, names[0]))
		{
			GameObject found = Descend(t, names, 1);
			if (found != null)
				return found;
		}
		foreach (Transform child in Children(t))
		{
			GameObject found = Find(child, names);
			if (found != null)
				return found;
		}
		return null;
	}

	static GameObject Descend(Transform t, string[] names, int index)
	{
		if (index == names.Length)
			return t.gameObject;
		foreach (Transform child in Children(t))
		{
			if (Matches(child, names[index]) && child.gameObject.activeInHierarchy)
			{
				GameObject found = Descend(child, names, index + 1);
				if (found != null)
					return found;
			}
		}
		return null;
	}

	static bool Matches(Transform t, string name)
	{
		if (t.name == name)
			return true;
		int hash = name.LastIndexOf('#');
		int n;
		if (hash < 0 || t.name != name.Substring(0, hash) || !int.TryParse(name.Substring(hash + 1), out n))
			return false;
		var siblings = new List<Transform>();
		if (t.parent != null)
			siblings = Children(t.parent);
		else
			foreach (GameObject root in Engine.Roots)
				siblings.Add(root.transform);
		foreach (Transform sibling in siblings)
		{
			if (sibling.name == t.name && sibling.gameObject.activeInHierarchy && --n == 0)
				return sibling == t;
		}
		return false;
	}

	static List<Transform> Children(Transform t)
	{
		var children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
			children.Add(t.GetChild(i));
		return children;
	}

	/// <summary>
	/// The object's path from its root, as Find reads it.
	/// </summary>
	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	static bool IsUI(GameObject go)
	{
		return go.GetComponentInParent<UIRoot>() != null;
	}

	#endregion

	#region Show

	/// <summary>
	/// The screen as text: the game's state, each active label (path: text), each active UI
	/// sprite (path: fill amount), each active world object with a renderer (path at x, y), then
	/// what can be tapped.
	/// </summary>
	public string Show()
	{
		var text = new StringBuilder();
		text.AppendLine(State());

		var labels = new List<string>();
		var sprites = new List<string>();
		var world = new List<string>();
		var tappable = new List<string>();
		foreach (GameObject root in Engine.Roots)
			Walk(root.transform, labels, sprites, world, tappable);

		text.AppendLine("labels:");
		foreach (string line in labels)
			text.AppendLine("  " + line);
		text.AppendLine("sprites:");
		foreach (string line in sprites)
			text.AppendLine("  " + line);
		text.AppendLine("world:");
		foreach (string line in world)
			text.AppendLine("  " + line);
		text.AppendLine("tappable:");
		foreach (string line in tappable)
			text.AppendLine("  " + line);
		return text.ToString();
	}

	static string State()
	{
		var state = new StringBuilder();
		state.Append("state: ").Append(StateManager.curState);
		if (MyPet.ai != null)
		{
			state.Append(", pet ").Append(MyPet.ai.currentState);
			state.Append(", need ").Append(MyPet.ai.currentNeed != null ? MyPet.ai.currentNeed.GetType().Name : "none");
		}
		UIEmotion emotion = UIEmotion.instance;
		if (emotion != null && emotion.spriteEmoticon != null && emotion.spriteEmoticon.sprite != null)
			state.Append(", emotion ").Append(emotion.spriteEmoticon.sprite.name);
		state.Append(", coins ").Append(MoneyManager.coins);
		state.Append(", score ").Append(ScoreManager.currentScore);
		state.Append(", time ").Append(Time.time.ToString("0.0", Invariant)).Append(" s");
		state.Append(", clock ").Append(Engine.Now.ToString("yyyy-MM-dd HH:mm:ss", Invariant));
		return state.ToString();
	}

	static void Walk(Transform t, List<string> labels, List<string> sprites, List<string> world, List<string> tappable)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy)
			return;

		bool ui = IsUI(go);
		string path = PathOf(t);
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			labels.Add(path + ": " + label.text.Replace("\n", "\\n") + (OnScreen(go) ? "" : " (off screen)"));
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled)
			sprites.Add(path + ": " + F(sprite.fillAmount) + (OnScreen(go) ? "" : " (off screen)"));

		Renderer renderer = go.GetComponent<Renderer>();
		if (!ui && renderer != null && renderer.enabled)
		{
			Vector3 p = t.position;
			string line = path + " at " + F(p.x) + ", " + F(p.y);
			if (!OnScreen(go))
				line += " (off screen)";
			world.Add(line);
		}

		Collider collider = go.GetComponent<Collider>();
		bool hasCollider = collider != null && collider.enabled;
		if (hasCollider || (ui && collider == null && go.GetComponent<UIButton>() != null))
			tappable.Add(OnScreen(go) ? path : path + " (off screen)");

		foreach (Transform child in Children(t))
			Walk(child, labels, sprites, world, tappable);
	}

	/// <summary>
	/// Whether the object (its box collider, else its position) is in its camera's view.
	/// </summary>
	static bool OnScreen(GameObject go)
	{
		Camera camera = IsUI(go) ? UICamera.mainCamera : Camera.main;
		if (camera == null)
			return true;
		Transform t = go.transform;
		Vector3 min = t.position;
		Vector3 max = t.position;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null)
		{
			Vector3 scale = t.lossyScale;
			Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), 0f) * 0.5f;
			Vector3 centre = t.TransformPoint(box.center);
			min = centre - half;
			max = centre + half;
		}
		Vector3 a = camera.WorldToViewportPoint(min);
		Vector3 b = camera.WorldToViewportPoint(max);
		return Math.Max(a.x, b.x) >= 0f && Math.Min(a.x, b.x) <= 1f && Math.Max(a.y, b.y) >= 0f && Math.Min(a.y, b.y) <= 1f;
	}

	static string F(float value)
	{
		return value.ToString("0.##", Invariant);
	}

	#endregion

	class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}
	}
}
