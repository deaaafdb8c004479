// Part of the Unity engine stand-in: ParticleSystem. No particles are made or drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		ParticleSystem()
		{
		}

		public void Play(bool withChildren = true)
		{
		}

		public void Stop(bool withChildren = true)
		{
		}

		public void Clear(bool withChildren = true)
		{
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
		}
	}
}
