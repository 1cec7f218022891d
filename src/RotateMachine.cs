/*
 * Spins this object about one chosen local axis. After a random interval between changeTimeMin and
 * changeTimeMax, it picks a new random speed between rotateSpeedMin and rotateSpeedMax. Because
 * nextChangeTime starts at -1, the first physics step always picks a speed and an interval.
 */
using UnityEngine;

public class RotateMachine : MonoBehaviour {

    public enum rotateAxis {
        x,
        y,
        z
    }
    public rotateAxis rot;

    private Transform _myTransform;

    public float changeTimeMin = 2f;
    public float changeTimeMax = 10f;
    public float rotateSpeedMin = 2f;
    public float rotateSpeedMax = 20f;

    private float nextChangeTime = -1f;

    private float curSpeed = 3f;
	// Use this for initialization
	void Start () {
        _myTransform = transform;
    }
	
	void FixedUpdate () {
        if(Time.time > this.nextChangeTime) {
            this.nextChangeTime = Time.time + Random.Range(changeTimeMin, changeTimeMax);
            
            curSpeed = Random.Range(rotateSpeedMin, rotateSpeedMax);
        }

        switch(rot) {
            case rotateAxis.z:
                // Speed is in degrees per second, scaled by the step time; for example, 10 at a
                // 0.02 s step turns 0.2 degrees.
                _myTransform.Rotate(0, 0, curSpeed * Time.deltaTime);
                break;
            case rotateAxis.y:
                _myTransform.Rotate(0, curSpeed * Time.deltaTime, 0);
                break;
            case rotateAxis.x:
                _myTransform.Rotate(curSpeed * Time.deltaTime, 0, 0);
                break;
        }
        
    }
}
