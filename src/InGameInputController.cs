using UnityEngine;

/// <summary>
/// Turns the pointer into touches on the world's InteractableObjects: a press over one sends it
/// OnTouch and holds it, each move while held sends OnDrag, the release sends OnDragComplete.
/// Positions are world points on the game's plane (z = 0).
/// </summary>
public class InGameInputController : MonoBehaviour
{
    public bool debugMode;

    private Vector3 _lastTouchPos;

    /// <summary>
    /// The object the finger holds, or null.
    /// </summary>
    public static InteractableObject interactableObject { get; private set; }

    void Awake()
    {
        interactableObject = null;
    }

    void OnDisable()
    {
        interactableObject = null;
    }

    void Update()
    {
        if (Camera.main == null)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            if (interactableObject != null)
                Release();
            Press();
            return;
        }

        // The held object may have been destroyed meanwhile (food eaten while dragged).
        if (interactableObject == null)
        {
            interactableObject = null;
            return;
        }

        if (Input.GetMouseButton(0))
            Move();
        else
            Release();
    }

    private void Press()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        InteractableObject touched = GetInteractableObject(ray);
        if (touched == null)
            return;

        interactableObject = touched;
        _lastTouchPos = GetWorldPosition(ray);

        if (debugMode)
            Debug.LogFormat("InGameInputController:Press - {0} at {1}", touched.name, _lastTouchPos);

        touched.OnTouch(_lastTouchPos);
    }

    private void Move()
    {
        Vector3 touchPos = GetWorldPosition(Camera.main.ScreenPointToRay(Input.mousePosition));
        if (touchPos == _lastTouchPos)
            return;

        _lastTouchPos = touchPos;
        interactableObject.OnDrag(touchPos);
    }

    private void Release()
    {
        InteractableObject released = interactableObject;
        interactableObject = null;

        if (debugMode)
            Debug.LogFormat("InGameInputController:Release - {0}", released.name);

        released.OnDragComplete();
    }

    /// <summary>
    /// The nearest collider on the ray that belongs to an active InteractableObject (on it or a
    /// parent); colliders of anything else, such as the pet's head trigger, do not hide it.
    /// </summary>
    private InteractableObject GetInteractableObject(Ray ray)
    {
        InteractableObject nearest = null;
        float nearestDistance = float.MaxValue;

        foreach (RaycastHit hit in Physics.RaycastAll(ray))
        {
            if (hit.distance >= nearestDistance)
                continue;

            InteractableObject io = hit.collider.GetComponentInParent<InteractableObject>();
            if (io == null || !io.enabled)
                continue;

            nearest = io;
            nearestDistance = hit.distance;
        }
        return nearest;
    }

    /// <summary>
    /// Where the ray crosses the plane z = 0 (the camera looks along z).
    /// </summary>
    private Vector3 GetWorldPosition(Ray ray)
    {
        Vector3 pos = ray.GetPoint(Mathf.Abs(Camera.main.transform.position.z));
        pos.z = 0f;
        return pos;
    }
}
