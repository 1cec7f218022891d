// Stand-in for Unity's UnityEngine.ParticleSystem (engine, not available here): no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public void Emit(int count)
		{
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
		}

		public int GetSafeCollisionEventSize() { return 0; }

		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
	}
}
