/*
 * Makes food that the player can drag. Touching it makes the rigidbody kinematic and the collider
 * a trigger, and release restores physics and despawns the food if it lies on or outside the
 * camera's view edges. Every instance joins a static list so all foods can be removed at once, and
 * each despawn lowers the tube's unconsumed count.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodController : InteractableObject {
	public int foodSize = 1;
	public FoodType foodType = FoodType.Healty;

	Rigidbody _myRB;

	Collider _myCollider;

	Rect _rectBorder;

	static List<FoodController> _allFoods = new List<FoodController>();

	protected override void Awake() {
		base.Awake();
		_myRB = GetComponent<Rigidbody>();
		_myRB.AddTorque(new Vector3(0f, 0f, 100f));
		_myCollider = GetComponent<Collider>();
		_allFoods.Add(this);
		// The rect stores the view's world corners: x and y hold the bottom-left corner, while
		// width and height hold the top-right coordinates, which OnDragComplete compares against
		// directly.
		var max = (Vector2)Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		var min = (Vector2)Camera.main.ViewportToWorldPoint(Vector3.zero);
		_rectBorder = new Rect(min.x, min.y, max.x, max.y);
	}

	

	public override void OnTouch(Vector3 touchPos) {
		_myRB.isKinematic = true;
		_myCollider.isTrigger = true;
	}

	public override void OnDrag(Vector3 touchPos) {
		
		myTF.position = touchPos;
	}

	public override void OnDragComplete() {
		_myRB.isKinematic = false;
		_myCollider.isTrigger = false;
		_myRB.angularVelocity = Vector3.zero;
		_myRB.rotation = Quaternion.identity;

		float posX = myTF.position.x;
		float posY = myTF.position.y;

		if (posX <= _rectBorder.x || posX >= _rectBorder.width || posY <= _rectBorder.y || posY >= _rectBorder.height) {
			Despawn();
		}
	}

	public void Despawn() {
		if (_allFoods.Contains(this)) {
			_allFoods.Remove(this);
		}
		FoodTubeController.unconsumedCount--;
		try {
			Destroy (gameObject);
		} catch {
			Debug.Log("Already Despawned");
		}
	}

	public static void DestroyAllFoods() {
		// Iterates backward because Despawn removes each food from the list being walked.
		for(int i = _allFoods.Count - 1; i >= 0; i--) {
			var food = _allFoods[i];
			food.Despawn();
		}
	}
}
