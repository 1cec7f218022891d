// Stand-in for the namespace Gemini (a plug-in the game names, not available here): the game only has the using.
namespace Gemini
{
	internal static class GeminiPlaceholder
	{
	}
}
