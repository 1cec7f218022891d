/// <summary>
/// The pet's one-shot actions (PetAnimationController.SetActionState).
/// </summary>
public enum PetActionState
{
	jump,
	poop,
	dancing
}
