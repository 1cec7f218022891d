/*
 * Each frame, turns this object about Z so that its local X axis points at the target, using the
 * atan2 angle in degrees.
 */
using UnityEngine;

public class LookAt2D : MonoBehaviour {

    public Transform target;

    private Transform _myTF;
    
	void Start () {
        _myTF = transform;
	}
	
	void Update () {
        Vector3 dir = target.position - _myTF.position;
        float dirZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        _myTF.rotation = Quaternion.AngleAxis(dirZ, Vector3.forward);
    }
}
