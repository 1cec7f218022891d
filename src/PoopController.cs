/*
 * Makes a dropped poop that the player taps to clear. It registers with ClutterManager on spawn,
 * enables its collider one frame later and collects itself one second after that. Collecting pays
 * one coin and shows a popup only for golden poop. Falling below y -10 or being tapped despawns it
 * through ClutterManager.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;

public class PoopController : InteractableObject {
	public const string PATH_POOP_UP = "Text/PoopUpUI";

	public PoopType poopType;

	Rigidbody _myRB;
	Collider _myCollider;
	bool _isCollected;

	protected override void Awake() {
		base.Awake();
		_myRB = GetComponent<Rigidbody>();
		_myCollider = GetComponent<Collider>();
		_myRB.AddTorque(new Vector3(0f, 0f, 100f));

		// The collider starts off and turns on a frame later, so the poop cannot be tapped or
		// collide in its spawn frame.
		_myCollider.enabled = false;
		ClutterManager.AddActivePoop(this);
		StartCoroutine(EnableColliderCoroutine());
	}

	void Update() {
		if (myTF.position.y <= -10) {

			ClutterManager.DespawnPoop(this);
		}
	}

	void OnMouseUp() {
		// A tap before the coin is paid pays it now, as the destroy stops the coroutine.
		if (!_isCollected)
			CollectPoop();
		ClutterManager.DespawnPoop(this);
	}

	public override void OnTouch(Vector3 touchPos) {
		OnMouseUp();
	}
	

	IEnumerator EnableColliderCoroutine() {
		yield return null;
		_myCollider.enabled = true;
		yield return new WaitForSeconds(1f);
		// Coin is paid one second after spawn, or at a tap before that.
		CollectPoop();
	}

	void CollectPoop() {
		_isCollected = true;
		// _isCollected is set before the type check, so non-golden poop also counts as collected
		// and a tap does not run this again.
		if (poopType != PoopType.GoldenPoop) {
			return;
		}

		MoneyManager.AddCoins(1, true);

		var popupGO = NGUITools.AddChild(UIPopUps.myGO, Resources.Load<GameObject>(PATH_POOP_UP));
		// The popup is optional: a missing prefab or PopUpItem skips it, but the coin has already
		// been added.
		if (popupGO == null) {
			return;
		}

		var popup = popupGO.GetComponent<PopUpItem>();
		if (popup == null) {
			return;
		}

		popup.Init(myTF.position);

		
	}

	void OnCollisionEnter(Collision other) {

	}

	public void Despawn() {
		Destroy(gameObject);
	}
}
