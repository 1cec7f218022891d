/// <summary>
/// The pet's looping animations and its deaths (PetAnimationController.SetAnimState, Die).
/// </summary>
public enum PetAnimState
{
	beingCalmed,
	eating,
	sleeping,
	sleeping1,
	scared,
	dirty,
	drowing,
	sick,
	die_normal,
	die_overFood,
	die_dirtyoverPoke,
	die_noAction,
	die_water,
	die_poison,
	die_exhausted,
	die_dirty,
	die_noAnim
}
