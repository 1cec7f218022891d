// Stand-in for Unity's UnityEngine.Component and Behaviour (engine, not available here).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;

		public GameObject gameObject { get { return _gameObject; } }

		public Transform transform { get { return _gameObject._transform; } }

		internal override string GetName() { return _gameObject != null ? _gameObject.name : _name; }

		internal override void SetName(string value)
		{
			if (_gameObject != null)
				_gameObject.name = value;
			else
				_name = value;
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool _onEnabled;   // OnEnable has run and OnDisable has not yet

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Engine.SyncComponent(this);
			}
		}
	}
}
