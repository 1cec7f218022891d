// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (engine, not available here): no sound, state only.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		// Nothing is heard, so a played clip is over at once.
		public bool isPlaying { get { return false; } }

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
