using UnityEngine;

public class FoodIcon : MonoBehaviour {
	float collisiontime;

	void Start() {
		// Forcefully disable the collider first before it gets enabled
		SetAllCollidersStatus(false);
		// Colliders stay off for 0.4 s after spawn. Update then switches them on, and keeps
		// setting them on every frame after that.
		collisiontime = Time.time + 0.4f;
	}

	private void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Player")) {
			MyPet.ai.GetBigger();
			// If the event is hungry then remove that effect
			if (MyPet.ai.CheckState(PetState.Hungry)) {
				// Eating ends the Hungry state. The false argument is passed through as given.
				MyPet.ai.SetCurrentState(PetState.Normal, false);
			}
			Destroy(gameObject);
			Hungry.instance.setEatAmount();
		}
	}

	private void Update() {
		if (Time.time > collisiontime) {
			SetAllCollidersStatus(true);
		}
	}

	public void SetAllCollidersStatus(bool active){
		foreach(Collider c in GetComponents<Collider>())
		{
			c.enabled = active;
		}
	}

}
