// Stand-in for Unity's UnityEngine.ParticleSystem (engine, not available here): playing state only, no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public void Emit(int count)
		{
		}

		// Fast-forwards and pauses, as Unity does.
		public void Simulate(float t, bool withChildren, bool restart) { isPlaying = false; }

		public int GetSafeCollisionEventSize() { return 0; }

		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
	}
}
