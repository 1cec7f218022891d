/*
 * Eases the camera each frame toward a tracked transform, adding an x offset while the pet moves
 * or offline poop is being spawned. When the target rises above `_yThreshold`, the camera follows
 * less of that height and zooms out. Orthographic cameras zoom by easing `orthographicSize`;
 * perspective cameras pull their z back, but only while the pet is in the Normal state.
 */
using UnityEngine;

public class CameraPos : MonoBehaviour {

    [SerializeField]
    private float _xOffset;
    [SerializeField]
    private float _yOffset;
    [SerializeField]
    private float _zOffset;
    [SerializeField]
    private Transform _targetTF;

	[SerializeField]
	private float _yThreshold = 9f;
    [SerializeField]
    private float _speed = 6f;
    [SerializeField]
    private float _ratio = 0.4f;

    private const float MIN_CAM_SIZE = 6f;

    private Transform _myTF;
    private Camera _myCamera;

    void Start()
    {
        _myTF = transform;

        // The threshold never sits below the y offset.
        if (_yThreshold < _yOffset)
            _yThreshold = _yOffset;

        _myCamera = GetComponent<Camera>();
    }

    void Update()
    {
        if(_targetTF == null)
        {
            Debug.LogError("CameraPos:Update - _targetTF == null");
            return;
        }

        float x = MyPet.petMovement.isMoving || ClutterManager.generatingOfflinePoop ?  _xOffset : 0;


        Vector3 targetPos = _targetTF.position;
        float minOrthSize = MIN_CAM_SIZE;

        //
        // Camera movement from screen 2,3,4
        //
        targetPos.z = _zOffset;

        if (targetPos.y > _yThreshold)
		{
			// if assigning _ratio decrease to a higher value, higher gap between cam and target, vice versa
			targetPos.y = _yThreshold + (targetPos.y - _yThreshold) * _ratio * _ratio;
			// This uses the already-compressed y. For example, with threshold 9, ratio 0.4 and
			// target y 19, y becomes 9 + 10 × 0.16 = 10.6, and the size becomes 6 + 1.6 × 0.4 =
			// 6.64.
			minOrthSize = MIN_CAM_SIZE + (targetPos.y - _yThreshold) * _ratio;
		}


        targetPos.y += _yOffset;
        targetPos.x += x;

        if (_myCamera.orthographic)
        {
            _myCamera.orthographicSize = Mathf.Lerp(_myCamera.orthographicSize, minOrthSize, Time.deltaTime * _speed);
        }
        else
        {
            // Zoom out sequence when pet comes out of 2nd screen
            if (MyPet.ai.CheckState(PetState.Normal))
            {
                // This y already includes `_yOffset`, so at threshold height the pull-back is
                // `_yOffset` × `_ratio` beyond -10.
                targetPos.z = -10 - (targetPos.y - _yThreshold) * _ratio;
            }
            else
            {
                targetPos.z = -10;
            }
        }

        
        // `Lerp` clamps its factor to 1, so a long frame or a high `_speed` snaps the camera onto
        // the target.
        _myTF.position = Vector3.Lerp(_myTF.position, targetPos, Time.deltaTime * _speed);
    }
}
