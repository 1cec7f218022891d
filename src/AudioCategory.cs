/// <summary>
/// Sounds played for a mood, in the same clip list as AUDIO (BackgroundMusicController.PlayAudio).
/// </summary>
public static class AudioCategory
{
	public const int Demotivated = 5;
}
