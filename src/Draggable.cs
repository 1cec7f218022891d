/*
 * Moves the object by left-button mouse drag in 3D space. The object's z is kept at 0, and one
 * axis can be frozen. OnMouseDown records the world point under the cursor at the object's depth.
 * Each OnMouseDrag moves the object by how far that point has shifted since the last call, then
 * stores the new point as the base for the next call.
 */
using UnityEngine;

// This is only to drag with left mouse button and only over 3d space, not UI!
public class Draggable : MonoBehaviour {

	public Camera myCamera;

	public bool debugMode;

	public bool lockX;
	public bool lockY;

	private Transform _myTF;
	private Ray _deltaRay;
	private Vector3 _dragPos;
	private Vector3 _deltaStartPos;
	private Vector3 _deltaMousePos;
	private float _distanceToCamera;
	private bool _isSelected;

	void Awake ()
	{
		_myTF = transform;

		if (myCamera == null)
			myCamera = Camera.main;
	}

	void OnEnable()
	{
		Reset();
	}

	void OnMouseDown()
	{
		if(debugMode)
			Debug.Log(name + " MouseDown");

		if (_isSelected)
			return;

		_isSelected = true;
		// The depth is the z gap alone, and GetPoint walks that length along the cursor ray to
		// find the grab point.
		_distanceToCamera = Mathf.Abs(myCamera.transform.position.z - _myTF.position.z);
		_deltaRay = myCamera.ScreenPointToRay(Input.mousePosition);
		_deltaStartPos = _deltaRay.GetPoint(_distanceToCamera);
		// Zeroing z leaves only x and y motion. Because of the else-if, when both locks are set
		// only x is frozen.
		_deltaStartPos.z = 0;
		if (lockX)
			_deltaStartPos.x = 0;
		else if (lockY)
			_deltaStartPos.y = 0;
	}

	void OnMouseDrag()
	{
		// No instant dragging if not touched the object first
		if (_isSelected == false)
			return;

		if(debugMode)
			Debug.Log(name + " MouseDrag");

		_deltaRay = myCamera.ScreenPointToRay(Input.mousePosition);
		_distanceToCamera = Mathf.Abs(myCamera.transform.position.z - _myTF.position.z);
		_deltaMousePos = _deltaRay.GetPoint(_distanceToCamera);
		if (lockX)
			_deltaMousePos.x = 0;
		else if (lockY)
			_deltaMousePos.y = 0;

		// For example, a previous point of (1,2,0) and a new point of (1.5,2,0) move the object by
		// +0.5 in x. Setting z to 0 then pins the object to the z=0 plane.
		_dragPos = _myTF.position + (_deltaMousePos - _deltaStartPos);
		_dragPos.z = 0;
		_myTF.position = _dragPos;

		// Storing the new point makes the next delta incremental rather than measured from the
		// first click.
		_deltaStartPos = _deltaMousePos;
		if (lockX)
			_deltaStartPos.x = 0;
		else if (lockY)
			_deltaStartPos.y = 0;
	}

	void OnMouseUp()
	{
		if (_isSelected == false)
			return;

		_isSelected = false;

		if(debugMode)
			Debug.Log(name + " MouseUp");

		Reset();
	}

	/// <summary>
	/// This clears the selection without Reset, so drags do nothing and OnMouseUp returns early
	/// until a new OnMouseDown.
	/// </summary>
	public void ReleaseDrag()
	{
		_isSelected = false;
	}

	private void Reset()
	{
		_isSelected = false;
		_deltaMousePos = Vector3.zero;
	}
}
