using UnityEngine;

/// <summary>
/// Base of everything in the world the player can touch: the machines, the food, the poop and the
/// pet. The input controller hands touches to it in world positions: OnTouch on press, OnDrag on
/// every move and OnDragComplete on release. The machines slide between originalPosition (shown)
/// and hidePosition (off screen).
/// </summary>
public class InteractableObject : MonoBehaviour
{
	public bool debugMode;

	protected Transform myTF;
	protected Vector3 originalPosition;
	protected Vector3 hidePosition;

	protected virtual void Awake()
	{
		myTF = transform;
	}

	public virtual void Init()
	{
	}

	public virtual void Reset()
	{
	}

	public virtual void Toggle(bool show = true)
	{
	}

	public virtual void Activate()
	{
	}

	public virtual void OnTouch(Vector3 touchPos)
	{
	}

	public virtual void OnDrag(Vector3 touchPos)
	{
	}

	public virtual void OnDragComplete()
	{
	}
}
