// Stand-in for Unity's UnityEngine.Assertions namespace (engine, not available here): the game only has the using.
namespace UnityEngine.Assertions
{
	internal static class AssertionsPlaceholder
	{
	}
}
