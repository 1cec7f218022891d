/*
 * Gives global static access to the pet's components, cached in Awake, and routes trigger hits to
 * killers or interactable boxes. The static properties read those cached references, so they throw
 * until Awake has run, and a second MyPet would overwrite them.
 */
using UnityEngine;

public class MyPet : MonoBehaviour
{
	public static PetAI					ai;
	public static PetAnimationController	animController;
	public static PetMovement				petMovement;
	public static ClothingHandler			clothing;

	public static Transform				tf;
	public static Rigidbody				rb;

	public static bool isInvulnerable { get; private set; }
	public static bool 	inNeed { get { return ai.currentNeed != null; } }
	public static float	distance { get { return tf.position.x; } }
	public static float	velocity { get { return rb.velocity.x; } }
	public static float	altitude { get { return tf.position.y; } }

	void Awake()
	{
		tf = transform;

		petMovement = GetComponent<PetMovement>();
		rb = GetComponent<Rigidbody>();
		clothing = GetComponent<ClothingHandler>();

		ai = GetComponentInChildren<PetAI>();
		animController = GetComponentInChildren<PetAnimationController>();
	}

	void OnTriggerEnter( Collider otherCollider )
	{
		// A dead pet ignores every trigger. A collider tagged TAG_KILLER calls
		// KillerController.Trigger, any other tag tries InteractableBox, and a collider without
		// the matching component does nothing.
		if ( ai.currentState == PetState.Dead ) return;
		switch( otherCollider.tag ) {
			case Constants.TAG_KILLER:
				KillerController killer = otherCollider.GetComponent<KillerController>();
				if ( killer != null ) killer.Trigger();
				break;
			default:
				InteractableBox interactableBox = otherCollider.GetComponent<InteractableBox>();
				if ( interactableBox != null ) interactableBox.Trigger();
				break;
		}
	}
}
