/// <summary>
/// An enum of sprite states whose only member is HUNGRY.
/// </summary>
public enum SpriteStates
{
	HUNGRY
}
