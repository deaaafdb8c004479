// Part of the Unity engine stand-in: Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, TrailRenderer, ParticleSystemRenderer). They hold their values; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material materialValue;

		internal Renderer()
		{
		}

		public bool enabled { get; set; } = true;

		// Nothing is drawn, so an enabled renderer on an active object counts as seen by the camera.
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		// A renderer without a material answers with a blank one, as Unity gives the default material.
		public Material material
		{
			get
			{
				if (materialValue == null)
				{
					materialValue = new Material();
					materialValue.name = "Default-Material";
				}
				return materialValue;
			}
			set { materialValue = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
		MeshRenderer()
		{
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		SkinnedMeshRenderer()
		{
		}
	}

	public class SpriteRenderer : Renderer
	{
		SpriteRenderer()
		{
		}

		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		TrailRenderer()
		{
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		ParticleSystemRenderer()
		{
		}
	}
}
