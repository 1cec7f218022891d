// Stand-in for Unity's UnityEngine.Object (engine, not available here): names, fake null after Destroy, Find, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61
	}

	public class Object
	{
		static int _nextId;
		int _id = ++_nextId;
		internal bool _destroyed;
		internal string _name = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value; }

		public HideFlags hideFlags { get; set; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

		public override int GetHashCode() { return _id; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x._destroyed;
			bool yNull = (object)y == null || y._destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static void Destroy(Object obj)
		{
			if ((object)obj != null)
				Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child object this marks its root, unlike Unity, which accepts only root
			// objects or components on them and logs a warning for any other.
			if (go != null)
				go.transform.root.gameObject._dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Engine.FindObjects(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// A shallow copy of every field is made here, unlike Unity, which copies such
				// objects through serialization, so in Unity non-serialized fields start at their
				// defaults and nested serializable data is not shared with the original.
				Object copy = (Object)original.MemberwiseClone();
				copy._id = ++_nextId;
				copy._name = original._name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Engine._cloning++;
			GameObject root;
			try
			{
				root = CloneHierarchy(source, map);
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally
			{
				Engine._cloning--;
			}
			root.name = source.name + "(Clone)";
			root.transform.localScale = source.transform.localScale;
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			if (!Engine._building)
			{
				foreach (Object o in map.Keys)
					if (map[o] is GameObject g)
						g._pending = false;
				Engine.SyncTree(root);
			}
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go._activeSelf = source._activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source._components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
					((Behaviour)copy)._enabled = b._enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform._children)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transform._parent = go.transform;
				go.transform._children.Add(childCopy.transform);
			}
			return go;
		}

		// Unity's copy rules: scripts copy their serialized fields; the stand-ins (this assembly) copy all their state.
		static readonly object NoCopy = new object();

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!standIn && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
						continue;
					object value = CopyValue(f.GetValue(source), f.FieldType, map, standIn, 0);
					if (value != NoCopy)
						f.SetValue(target, value);
				}
			}
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, bool standIn, int depth)
		{
			if (!standIn && (declared == typeof(object) || (declared.IsAbstract && !declared.IsArray && !typeof(Object).IsAssignableFrom(declared))))
				return NoCopy;
			if (value == null)
			{
				if (standIn || depth > 7)
					return null;
				if (declared == typeof(string))
					return "";
				if (declared.IsArray && declared.GetArrayRank() == 1)
					return Array.CreateInstance(declared.GetElementType(), 0);
				if (IsList(declared))
					return Activator.CreateInstance(declared);
				if (IsSerializableClass(declared))
					return CopyValue(Activator.CreateInstance(declared, true), declared, map, false, depth);
				return NoCopy;
			}
			if (value is Object o)
				return map.TryGetValue(o, out Object clone) ? clone : o;
			Type type = value.GetType();
			if (type.IsValueType || value is string)
				return value;
			// For script fields, nested containers such as a jagged array or a list of lists are
			// copied item by item here, unlike Unity, which does not serialize nested containers,
			// so its clone keeps such a field at the value the new instance was built with.
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				var source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item = CopyValue(source.GetValue(i), type.GetElementType(), map, standIn, depth + 1);
					copy.SetValue(item == NoCopy ? null : item, i);
				}
				return copy;
			}
			if (IsList(type) || (standIn && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				var copy = (IList)null;
				if (IsList(type))
				{
					copy = (IList)Activator.CreateInstance(type);
					Type item = type.GetGenericArguments()[0];
					foreach (object e in (IList)value)
					{
						object c = CopyValue(e, item, map, standIn, depth + 1);
						copy.Add(c == NoCopy ? null : c);
					}
					return copy;
				}
				var dict = (IDictionary)Activator.CreateInstance(type);
				Type valueType = type.GetGenericArguments()[1];
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					object c = CopyValue(e.Value, valueType, map, true, depth + 1);
					dict[e.Key] = c == NoCopy ? null : c;
				}
				return dict;
			}
			bool standInClass = standIn && type.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
			if ((standInClass || IsSerializableClass(type)) && depth <= 7)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
					copy = ctor.Invoke(null);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!standInClass && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))))
							continue;
						object c = CopyValue(f.GetValue(value), f.FieldType, map, standInClass, depth + 1);
						if (c != NoCopy)
							f.SetValue(copy, c);
					}
				return copy;
			}
			return NoCopy;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}
	}
}
