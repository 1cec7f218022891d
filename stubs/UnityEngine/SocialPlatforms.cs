// Stand-in for Unity's UnityEngine.SocialPlatforms (engine, not available here).
namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope
	{
		Today = 0,
		Week = 1,
		AllTime = 2
	}
}
