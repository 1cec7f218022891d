/*
 * Each time the object is enabled, this moves it onto one edge of the main camera's view, either
 * at a set fraction along that edge or at a random one.
 */
using System;
using UnityEngine;

public class SnapToScreenEdge : MonoBehaviour {
	public ScreenSide dir;	
	public float targetPos = -1.0f;
	void OnEnable()
	{
		Snap();
	}
	public void Snap() {
		Vector3 targetPosition = Vector3.zero;
		// A value of -1 means random, between 0.2 and 0.8 along the edge; any other value is the
		// viewport fraction, where 0.5 is the middle.
		float randomValue = targetPos == -1.0f ? 0.2f + 0.6f*UnityEngine.Random.value : targetPos;
		switch (dir) {
			case ScreenSide.Right:
				// The Z of -camera.z is the distance from the camera to world z = 0, so for a
				// camera facing +z the point lands on that plane.
				targetPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, randomValue, -Camera.main.transform.position.z));
				break;
			case ScreenSide.Left:
				targetPosition = Camera.main.ViewportToWorldPoint(new Vector3(0, randomValue, -Camera.main.transform.position.z));
				break;
			case ScreenSide.Top:
				targetPosition = Camera.main.ViewportToWorldPoint(new Vector3(randomValue, 1, -Camera.main.transform.position.z));
				break;
			case ScreenSide.Bot:
				targetPosition = Camera.main.ViewportToWorldPoint(new Vector3(randomValue, 0, -Camera.main.transform.position.z));
				break;
			
		}
		// A side with no case leaves the object at the world origin.
		transform.position = targetPosition;
	}
}
