// Stand-in for Unity's UnityEngine.GameObject (engine, not available here): components, activity, tags, Find, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal readonly Transform _transform;
		internal bool _activeSelf = true;
		internal bool _asset;        // a prefab (Engine.Prefab): never alive
		internal bool _pending;      // built by a scene builder or being cloned, not alive yet
		internal bool _dying;        // being destroyed (OnDisable/OnDestroy running)
		internal bool _dontDestroy;  // root kept across scene loads
		string _tag = "Untagged";

		public GameObject(string name)
		{
			_name = name;
			_pending = Engine._building || Engine._cloning > 0;
			_transform = new Transform();
			Attach(_transform);
			Engine._objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		// Alive: in the scene or kept across loads; not a prefab, not pending, not destroyed.
		internal bool IsLive
		{
			get
			{
				if (_destroyed || _dying || _pending)
					return false;
				for (Transform t = _transform; t != null; t = t._parent)
					if (t._gameObject._asset)
						return false;
				return true;
			}
		}

		public GameObject gameObject { get { return this; } }

		public Transform transform { get { return _transform; } }

		public string tag
		{
			get { return _tag; }
			// Any string is stored here, unlike Unity, which throws a UnityException when the tag
			// is not defined in the project's tag list.
			set { _tag = value; }
		}

		/// <summary>
		/// Any int is kept here, unlike Unity, which rejects a layer outside 0..31 with a logged
		/// error.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			Engine.SyncTree(this);
		}

		public bool CompareTag(string tag) { return _tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r._type) == null)
					AddComponent(r._type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.SyncComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in _components)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go._components)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in go._transform._children)
				Collect(child._gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
				if (t._gameObject.activeInHierarchy)
				{
					T c = t._gameObject.GetComponent<T>();
					if (c != null)
						return c;
				}
			return default(T);
		}

		internal void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		internal void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in Engine._objects.ToArray())
			{
				if (!go.IsLive || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go._transform;
				int i = parts.Length - 2;
				for (; i >= 0 && !(rooted && i == 0); i--)
				{
					t = t._parent;
					if (t == null || t.name != parts[i])
						break;
				}
				if (i < 0 || (rooted && i == 0 && t._parent == null))
					return go;
			}
			return null;
		}
	}
}
