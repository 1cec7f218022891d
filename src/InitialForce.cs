/*
 * On each enable, zeroes the Rigidbody's velocity and then applies one impulse along dir, so each
 * launch starts from rest.
 */
using UnityEngine;


public class InitialForce : MonoBehaviour 
{
	[SerializeField]
	private Vector3 dir;

	void OnEnable()
	{
		Rigidbody r = GetComponent<Rigidbody>();

		if (r != null) 
		{
            r.velocity = Vector3.zero;
			r.AddForce (dir, ForceMode.Impulse);
		}
	}

}
