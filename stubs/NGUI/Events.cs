// Stand-in for NGUI's event scripts (UICamera, UIButton, EventDelegate); NGUI is a UI plug-in not available here.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI camera of the event being delivered.
	public static Camera currentCamera;

	// The camera on the object carrying a UICamera, else Camera.main.
	public static Camera mainCamera
	{
		get
		{
			UICamera uiCamera = FindObjectOfType<UICamera>();
			Camera cam = uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
			return cam != null ? cam : Camera.main;
		}
	}

	// Host call: a touch on go, as NGUI delivers it (OnPress(true), OnPress(false), OnClick; a UIButton on go runs onClick).
	// A disabled collider is not hit: nothing is delivered.
	public static void Tap(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
			return;
		currentCamera = mainCamera;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI's click message.
	public void OnClick()
	{
		if (enabled)
			EventDelegate.Execute(onClick);
	}
}

// A call to a method of a component, by name, with fixed arguments (as wired in the Inspector).
[System.Serializable]
public class EventDelegate
{
	[System.Serializable]
	public class Parameter
	{
		// A component or GameObject argument (a clone's delegate points at the cloned one) ...
		public Object obj;
		// ... or any other value.
		public object value;

		internal object Argument()
		{
			if (obj != null)
				return obj;
			return value;
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters = new Parameter[0];

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName, params object[] args)
	{
		this.target = target;
		this.methodName = methodName;
		if (args == null)
			args = new object[0];
		parameters = new Parameter[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			parameters[i] = new Parameter();
			if (args[i] is Object)
				parameters[i].obj = (Object)args[i];
			else
				parameters[i].value = args[i];
		}
	}

	internal bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
			return false;

		int count = parameters != null ? parameters.Length : 0;
		MethodInfo method = FindMethod(target.GetType(), count);
		if (method == null)
		{
			Debug.LogError("EventDelegate:Execute - no method " + methodName + " with " + count + " parameters on " + target.GetType());
			return false;
		}

		ParameterInfo[] infos = method.GetParameters();
		object[] args = new object[count];
		for (int i = 0; i < count; i++)
		{
			object arg = parameters[i] != null ? parameters[i].Argument() : null;
			// A GameObject given for a component parameter stands for that component on it.
			if (arg is GameObject && typeof(Component).IsAssignableFrom(infos[i].ParameterType))
				arg = ((GameObject)arg).transform.GetComponent(infos[i].ParameterType);
			args[i] = arg;
		}
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	private MethodInfo FindMethod(System.Type type, int count)
	{
		for (System.Type t = type; t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == methodName && m.GetParameters().Length == count)
					return m;
			}
		}
		return null;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null)
				del.Execute();
		}
	}
}
