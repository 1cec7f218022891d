// Stand-in for Unity's UnityEngine.MonoBehaviour, coroutines and yield instructions (engine, not available here).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _started;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
			return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in _coroutines.ToArray())
				if (ReferenceEquals(co._routine, routine))
					Engine.StopCoroutine(co);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in _coroutines.ToArray())
				if (co._methodName == methodName)
					Engine.StopCoroutine(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in _coroutines.ToArray())
				Engine.StopCoroutine(co);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A running coroutine: a stack of nested iterators and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine }

		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _methodName;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal Wait _wait;
		internal double _until;
		internal int _yieldFrame;
		internal Coroutine _waitFor;
		internal bool _done;

		internal Coroutine()
		{
		}
	}
}
