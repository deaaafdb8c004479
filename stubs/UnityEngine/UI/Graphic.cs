// Part of the Unity engine stand-in: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage). They hold their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;
		Material m_Material;

		protected Graphic()
		{
		}

		public virtual Color color { get; set; } = Color.white;

		// Without a material of its own a graphic uses the shared default UI material.
		public virtual Material material
		{
			get
			{
				if (m_Material != null)
					return m_Material;
				if (s_DefaultMaterial == null)
				{
					s_DefaultMaterial = new Material();
					s_DefaultMaterial.name = "Default UI Material";
				}
				return s_DefaultMaterial;
			}
			set { m_Material = value; }
		}

		// Asks for the material to be applied again at the next draw; nothing is drawn.
		public virtual void SetMaterialDirty()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
		protected MaskableGraphic()
		{
		}
	}

	public class Text : MaskableGraphic
	{
		protected Text()
		{
		}

		public virtual string text { get; set; } = "";

		public Font font { get; set; }
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		protected Image()
		{
		}

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// Sizes the rect to the sprite's pixel size (at 100 reference pixels per unit).
		public void SetNativeSize()
		{
			RectTransform rect = transform as RectTransform;
			if (sprite == null || rect == null)
				return;
			float scale = 100f / sprite.pixelsPerUnit;
			rect.anchorMax = rect.anchorMin;
			rect.sizeDelta = new Vector2(sprite.rect.width * scale, sprite.rect.height * scale);
		}
	}

	public class RawImage : MaskableGraphic
	{
		protected RawImage()
		{
		}

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
