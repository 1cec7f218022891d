/// <summary>
/// Sound effects: indices into AudioPlayer's clip list (BackgroundMusicController.PlayAudio).
/// </summary>
public static class AUDIO
{
	public const int AnnoyedSFX = 0;
	public const int Pet_GetHit1_1 = 1;
	public const int Pet_Happy3_1 = 2;
	public const int Pet_Vocal3_1 = 3;
	public const int Poop = 4;
}
