// Part of the Unity engine stand-in: Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, TrailRenderer, ParticleSystemRenderer). They hold their values; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;

		internal Renderer()
		{
		}

		public bool enabled { get; set; } = true;

		// Nothing is drawn, so an enabled renderer on an active object counts as seen by the camera.
		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		// A renderer without a material answers with a blank one, as Unity gives the default material.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
					m_Material.name = "Default-Material";
				}
				return m_Material;
			}
			set { m_Material = value; }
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
