// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (engine, not available here): no sound, state only.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
