// Stand-in for the Unity engine's player loop (engine, not available here): the host API the example and tests drive,
// and the life cycle, messages, coroutines, invokes, destroys and scene loads it runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> _objects = new List<GameObject>();   // not destroyed, creation order
		internal static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		internal static bool _building;
		internal static int _cloning;

		static Action _builder;
		static bool _sceneLoadRequested;
		static bool _quitRequested;
		const string CLOCK_FILE = "engine-clock.txt";   // the clock at the last quit
		static DateTime _clockStart = DateTime.Now;
		static double _clockAdvance;
		static GameObject _mouseTarget;
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();

		sealed class Invocation
		{
			public MonoBehaviour Owner;
			public string Name;
			public double Due;
			public float Repeat;
			public bool Cancelled;
		}

		// ---------------- host API ----------------

		public static void Reset(string persistentDataPath, int seed)
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components)
					c._destroyed = true;
			}
			_objects.Clear();
			_prefabs.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_toDestroy.Clear();
			_builder = null;
			_sceneLoadRequested = false;
			_quitRequested = false;
			_building = false;
			_cloning = 0;
			_mouseTarget = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.ResetCache();
			Application._persistentDataPath = Path.GetFullPath(persistentDataPath);
			Directory.CreateDirectory(Application._persistentDataPath);
			Random.InitState(seed);
			_clockStart = DateTime.Now;
			_clockAdvance = 0;
			// A later run on the same folder starts no earlier than the last one quit (its clock included).
			string clockFile = Path.Combine(Application._persistentDataPath, CLOCK_FILE);
			if (File.Exists(clockFile) && DateTime.FromBinary(long.Parse(File.ReadAllText(clockFile))) > _clockStart)
				_clockStart = DateTime.FromBinary(long.Parse(File.ReadAllText(clockFile)));
		}

		public static void LoadScene(Action builder)
		{
			_builder = builder;
			LoadSceneNow();
		}

		public static GameObject Prefab(GameObject go, string resourcesPath = null)
		{
			go._asset = true;
			if (resourcesPath != null)
				_prefabs[resourcesPath] = go;
			return go;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			if (Time.deltaTime > 0f)
			{
				// FixedUpdate and the physics step run once per frame over the whole deltaTime,
				// unlike Unity, which runs them zero or more times per frame at
				// Time.fixedDeltaTime.
				Broadcast("FixedUpdate");
				Physics.Step(Time.deltaTime);
				Resume(Coroutine.Wait.FixedUpdate);
			}
			MouseMessages();
			RunStarts();
			Broadcast("Update");
			RunInvokes();
			Resume(Coroutine.Wait.NextFrame);
			Broadcast("LateUpdate");
			Resume(Coroutine.Wait.EndOfFrame);
			EndOfFrame();
		}

		public static void PointerMove(Vector3 screenPosition) { Input._mousePosition = screenPosition; }

		public static void PointerDown() { Input._pointerEvents.Enqueue(true); }

		public static void PointerUp() { Input._pointerEvents.Enqueue(false); }

		public static void Key(KeyCode key) { Input._keyQueue.Add(key); }

		public static void AdvanceClock(double seconds) { _clockAdvance += seconds; }

		public static DateTime Now { get { return _clockStart.AddSeconds(Time._unscaledTime + _clockAdvance); } }

		/// <summary>
		/// Only sends the messages, saves and records the request: frames keep running until the
		/// host checks QuitRequested, unlike Unity, where the player then exits.
		/// </summary>
		public static void Quit()
		{
			foreach (GameObject go in _objects.ToArray())
				if (go.IsLive && go.activeInHierarchy)
					foreach (Component c in go._components.ToArray())
						if (c is MonoBehaviour mb)
							Message(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			File.WriteAllText(Path.Combine(Application._persistentDataPath, CLOCK_FILE), Now.ToBinary().ToString());
			_quitRequested = true;
		}

		public static bool QuitRequested { get { return _quitRequested; } }


		public static IEnumerable<GameObject> Roots
		{
			get
			{
				var roots = new List<GameObject>();
				foreach (GameObject go in _objects)
					if (go._transform._parent == null && go.IsLive)
						roots.Add(go);
				return roots;
			}
		}

		// ---------------- hooks for the other stand-ins ----------------

		// Components of type T on live, active objects (Behaviours: enabled too).
		internal static List<T> Live<T>() where T : Component
		{
			var list = new List<T>();
			foreach (GameObject go in _objects)
			{
				if (!go.IsLive || !go.activeInHierarchy)
					continue;
				foreach (Component c in go._components)
					if (c is T t && !c._destroyed && (!(c is Behaviour b) || b._enabled))
						list.Add(t);
			}
			return list;
		}

		internal static List<Object> FindObjects(Type type, bool first)
		{
			var list = new List<Object>();
			foreach (GameObject go in _objects)
			{
				if (!go.IsLive || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c))
						list.Add(c);
				if (first && list.Count > 0)
					break;
			}
			return list;
		}

		internal static void RequestSceneLoad() { _sceneLoadRequested = true; }

		// ---------------- life cycle ----------------

		static void LoadSceneNow()
		{
			_sceneLoadRequested = false;
			foreach (GameObject go in _objects.ToArray())
				if (go._transform._parent == null && go.IsLive && !go._dontDestroy)
					DestroyGameObject(go);
			Time._levelLoadTime = Time._time;
			_building = true;
			var built = new List<GameObject>();
			try
			{
				_builder?.Invoke();
			}
			finally
			{
				_building = false;
				foreach (GameObject go in _objects)
					if (go._pending && _cloning == 0)
					{
						go._pending = false;
						built.Add(go);
					}
			}
			foreach (GameObject go in built)
				foreach (Component c in go._components.ToArray())
					SyncComponent(c);
			FlushDestroys();   // the load ends its frame: what Awake destroyed is gone before the first Update
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
				SyncComponent(c);
			foreach (Transform child in go._transform._children.ToArray())
				SyncTree(child._gameObject);
		}

		// Brings a component's Awake/OnEnable/OnDisable up to date with its object's state.
		internal static void SyncComponent(Component c)
		{
			GameObject go = c._gameObject;
			if (c._destroyed || go == null || !go.IsLive)
				return;
			bool active = go.activeInHierarchy;
			var mb = c as MonoBehaviour;
			if (active && !c._awoken)
			{
				c._awoken = true;
				if (mb != null)
					Message(mb, "Awake");
				if (c._destroyed || !go.IsLive)
					return;
				active = go.activeInHierarchy;
			}
			if (c is Behaviour b)
			{
				bool want = active && b._enabled;
				if (want && !b._onEnabled)
				{
					b._onEnabled = true;
					if (mb != null)
						Message(mb, "OnEnable");
				}
				else if (!want && b._onEnabled)
				{
					b._onEnabled = false;
					if (mb != null)
						Message(mb, "OnDisable");
				}
			}
			if (mb != null && !go.activeInHierarchy)
				mb.StopAllCoroutines();
		}

		static void RunStarts()
		{
			foreach (GameObject go in _objects.ToArray())
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour mb && mb._onEnabled && !mb._started && !mb._destroyed && go.IsLive)
					{
						mb._started = true;
						Message(mb, "Start");
					}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject go in _objects.ToArray())
			{
				if (!go.IsLive)
					continue;
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour mb && mb._onEnabled && mb._started && !mb._destroyed && go.IsLive && Lookup(mb.GetType(), message).Length > 0)
						Message(mb, message);
			}
		}

		/// <summary>
		/// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent here; Unity also sends
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
		/// </summary>
		static void MouseMessages()
		{
			if (Input._down)
			{
				_mouseTarget = null;
				Camera cam = Camera.main;
				RaycastHit hit;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input._mousePosition), out hit, cam.farClipPlane) && hit.collider != null)
				{
					_mouseTarget = hit.collider.gameObject;
					Send(_mouseTarget, "OnMouseDown", null);
				}
			}
			else if (Input._held && _mouseTarget != null)
				Send(_mouseTarget, "OnMouseDrag", null);
			if (Input._up && _mouseTarget != null)
			{
				GameObject target = _mouseTarget;
				_mouseTarget = null;
				Send(target, "OnMouseUp", null);
			}
		}

		static void EndOfFrame()
		{
			FlushDestroys();
			if (_sceneLoadRequested)
				LoadSceneNow();
			_objects.RemoveAll(go => go._destroyed);
		}

		static void FlushDestroys()
		{
			List<Object> due = new List<Object>(_toDestroy);
			_toDestroy.Clear();
			foreach (Object obj in due)
				DestroyNow(obj);
		}

		internal static void QueueDestroy(Object obj) { _toDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj._destroyed)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
				DestroyComponent(c);
			else
				obj._destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root._destroyed || root._dying)
				return;
			var all = new List<GameObject>();
			CollectTree(root, all);
			bool wasLive = root.IsLive;
			foreach (GameObject go in all)
				foreach (Component c in go._components.ToArray())
				{
					if (wasLive && c is Behaviour b && b._onEnabled)
					{
						b._onEnabled = false;
						if (c is MonoBehaviour mb)
							Message(mb, "OnDisable");
					}
					if (c is MonoBehaviour m)
						m.StopAllCoroutines();
				}
			foreach (GameObject go in all)
				go._dying = true;
			foreach (GameObject go in all)
				foreach (Component c in go._components.ToArray())
					if (c._awoken && c is MonoBehaviour mb)
						Message(mb, "OnDestroy");
			if (root._transform._parent != null)
				root._transform._parent._children.Remove(root._transform);
			root._transform._parent = null;
			foreach (GameObject go in all)
			{
				go._destroyed = true;
				foreach (Component c in go._components)
					c._destroyed = true;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go._transform._children)
				CollectTree(child._gameObject, all);
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (c is Behaviour b && b._onEnabled)
			{
				b._onEnabled = false;
				if (mb != null)
					Message(mb, "OnDisable");
			}
			if (mb != null)
			{
				mb.StopAllCoroutines();
				if (mb._awoken)
					Message(mb, "OnDestroy");
			}
			c._gameObject._components.Remove(c);
			c._destroyed = true;
		}

		// ---------------- messages ----------------

		// Methods named name with at most one parameter, most derived first, public or not.
		static MethodInfo[] Lookup(Type type, string name)
		{
			var key = (type, name);
			if (_methods.TryGetValue(key, out MethodInfo[] found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParameters(x, m)))
						list.Add(m);
			return _methods[key] = list.ToArray();
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo[] methods = Lookup(type, name);
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (value != null && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value))
					return m;
				if (value == null && p.Length == 0)
					return m;
			}
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0 || (value == null && !p[0].ParameterType.IsValueType))
					return m;
			}
			return null;
		}

		static void Message(MonoBehaviour mb, string name) { Call(mb, FindMethod(mb.GetType(), name, null), null); }

		static bool Call(MonoBehaviour mb, MethodInfo method, object value)
		{
			if (method == null)
				return false;
			try
			{
				object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { value } : null);
				// Any message returning IEnumerator runs as a coroutine here, Awake and Update
				// included; Unity accepts this only for some messages, such as Start.
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		// SendMessage: every MonoBehaviour on an active object, enabled or not. True when one received it.
		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go._components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed)
					received |= Call(mb, FindMethod(mb.GetType(), name, value), value);
			return received;
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner._gameObject.IsLive || !owner._gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { _owner = owner, _routine = routine, _methodName = methodName };
			co._stack.Push(routine);
			_coroutines.Add(co);
			owner._coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co._done = true;
			co._owner._coroutines.Remove(co);
			_coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			while (!co._done)
			{
				IEnumerator top = co._stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co._done)
					return;
				if (!more)
				{
					co._stack.Pop();
					if (co._stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co._stack.Push(nested);
					continue;
				}
				co._yieldFrame = Time._frameCount;
				if (y is WaitForSeconds w)
				{
					co._wait = Coroutine.Wait.Seconds;
					co._until = Time._time + w._seconds;
				}
				else if (y is WaitForEndOfFrame)
					co._wait = Coroutine.Wait.EndOfFrame;
				else if (y is WaitForFixedUpdate)
					co._wait = Coroutine.Wait.FixedUpdate;
				else if (y is Coroutine other && !other._done)
				{
					co._wait = Coroutine.Wait.Coroutine;
					co._waitFor = other;
				}
				else
					co._wait = Coroutine.Wait.NextFrame;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			StopCoroutine(co);
			foreach (Coroutine waiting in _coroutines.ToArray())
				if (!waiting._done && waiting._wait == Coroutine.Wait.Coroutine && waiting._waitFor == co)
				{
					waiting._wait = Coroutine.Wait.None;
					Step(waiting);
				}
		}

		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co._done)
					continue;
				bool due = co._wait == phase;
				if (phase == Coroutine.Wait.NextFrame)
					due = (co._wait == Coroutine.Wait.NextFrame || (co._wait == Coroutine.Wait.Seconds && Time._time + 1e-6 >= co._until)) && co._yieldFrame < Time._frameCount;
				if (due)
				{
					co._wait = Coroutine.Wait.None;
					Step(co);
				}
			}
		}

		// ---------------- invokes ----------------

		internal static void Invoke(MonoBehaviour owner, string name, float time, float repeatRate)
		{
			_invokes.Add(new Invocation { Owner = owner, Name = name, Due = Time._time + time, Repeat = repeatRate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in _invokes.ToArray())
			{
				if (i.Cancelled || i.Owner == null)
				{
					i.Cancelled = true;
					continue;
				}
				if (Time._time + 1e-6 < i.Due)
					continue;
				if (i.Repeat > 0f)
					i.Due += i.Repeat;
				else
					i.Cancelled = true;
				if (i.Owner.gameObject.activeInHierarchy)
				{
					MethodInfo m = FindMethod(i.Owner.GetType(), i.Name, null);
					if (m == null || m.GetParameters().Length > 0)
						Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Name + " couldn't be called.");
					else
						Call(i.Owner, m, null);
				}
			}
			_invokes.RemoveAll(i => i.Cancelled);
		}
	}

	// Hidden host of the plug-in stand-ins' coroutines (ads playing, server answers), kept across scene loads.
	internal sealed class PluginRunner : MonoBehaviour
	{
		static PluginRunner _instance;

		internal static void Run(IEnumerator routine)
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("PluginRunner");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<PluginRunner>();
			}
			_instance.StartCoroutine(routine);
		}

		// Seconds of unscaled time: an ad plays on while the game's time is stopped.
		internal static IEnumerator WaitUnscaled(float seconds)
		{
			float waited = 0f;
			while (waited < seconds)
			{
				yield return null;
				waited += Time.unscaledDeltaTime;
			}
		}
	}
}
