/*
 * Lets any code fire a 100-particle burst at a world position through one static particle system,
 * which each Awake replaces with its own.
 */
using UnityEngine;

public class ExplosionInstance : MonoBehaviour {
	private static ParticleSystem particles;

	void Awake () {
		particles = GetComponent<ParticleSystem>();
	}

	public static void Explode (Vector3 pos) {
		if (particles != null) {
			particles.transform.position = pos;
			particles.Emit(100);
		}
	}
}
