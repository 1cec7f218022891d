// Stand-in for Unity's UnityEngine.Input and KeyCode (engine, not available here): the pointer (mouse 0) and keys the host presses.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		R = 114,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323
	}

	public static class Input
	{
		internal static Vector3 _mousePosition;
		internal static bool _held, _down, _up;
		internal static readonly Queue<bool> _pointerEvents = new Queue<bool>();
		internal static readonly List<KeyCode> _keyQueue = new List<KeyCode>();
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();

		internal static void Reset()
		{
			_mousePosition = new Vector3(0f, 0f, 0f);
			_held = _down = _up = false;
			_pointerEvents.Clear();
			_keyQueue.Clear();
			_keysDown.Clear();
			_keysUp.Clear();
		}

		// One button change a frame; keys pressed by the host are down this frame and up the next.
		internal static void BeginFrame()
		{
			_down = _up = false;
			if (_pointerEvents.Count > 0)
			{
				bool held = _pointerEvents.Dequeue();
				if (held != _held)
				{
					_held = held;
					_down = held;
					_up = !held;
				}
			}
			_keysUp.Clear();
			_keysUp.UnionWith(_keysDown);
			_keysDown.Clear();
			_keysDown.UnionWith(_keyQueue);
			_keyQueue.Clear();
		}

		public static Vector3 mousePosition { get { return _mousePosition; } }

		public static bool GetMouseButton(int button) { return button == 0 && _held; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }

		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? _up : _keysUp.Contains(key); }
	}
}
