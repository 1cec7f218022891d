/*
 * Spawns a stain at each particle collision point, except on objects named Side. Stains are capped
 * per enable cycle and spaced more than 0.01 seconds apart, and stains on an object with identity
 * local rotation are tinted by depth.
 */
using UnityEngine;

public class BloodStain : MonoBehaviour 
{
	public Transform bloodstain;

    public ParticleSystem part;
    public ParticleCollisionEvent[] collisionEvents;

    int totalBloodStain = 0;
    float nextSplatTime = 0;
   

    void Start()
    {
        collisionEvents = new ParticleCollisionEvent[16];
    }

    void OnParticleCollision(GameObject other)
    {
		if (other.gameObject.name == "Side") {
			return;
		}
		// The count rises once per collision callback, not once per stain, so up to eleven
		// callbacks per enable can make stains; OnEnable resets it to 0.
		if (totalBloodStain > 10) {
			return;
		}
		totalBloodStain++;

		// The buffer grows to the size the particle system reports as safe, so GetCollisionEvents
		// can return every event.
		int safeLength = part.GetSafeCollisionEventSize();
		if (collisionEvents.Length < safeLength) {
			collisionEvents = new ParticleCollisionEvent[safeLength];
		}
        int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
			Vector3 position = collisionEvents[i].intersection;
			CreateStain(position, other.transform.localRotation);
        }
    }

    void CreateStain(Vector3 pos, Quaternion norm)
    {
        if (Time.time > nextSplatTime)
        {
            Transform myBloodStain = Instantiate(bloodstain);
            myBloodStain.position = pos;
            nextSplatTime = Time.time + 0.01f;
			// Only a hit object with identity local rotation gets a tint: a stain in front (z
			// below 0) draws on top at order 500 and is greyed, any other is half transparent.
			if (norm == Quaternion.identity) {
				var sr = myBloodStain.GetComponent<SpriteRenderer>();
				if (sr != null) {
					if (pos.z < 0) {
						sr.sortingOrder = 500;
						sr.color = new Color(0.7f, 0.7f, 0.7f);
					} else {
						sr.color = new Color(1f, 1f, 1f, 0.5f);
					}
				}
			}
		}
	}

	void OnEnable() {
		totalBloodStain = 0;
	}
}
