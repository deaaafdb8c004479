// Part of the Unity engine stand-in: ParticleSystem. No particles are made or drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		ParticleSystem()
		{
		}

		public void Play()
		{
		}

		public void Play(bool withChildren)
		{
		}

		public void Stop()
		{
		}

		public void Stop(bool withChildren)
		{
		}

		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
		}
	}
}
