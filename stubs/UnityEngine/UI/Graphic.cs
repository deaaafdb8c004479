// Part of the Unity engine stand-in: UnityEngine.UI graphics (Graphic, Text, Image, RawImage). They hold their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		protected Graphic()
		{
		}

		public Color color { get; set; } = Color.white;

		public Material material { get; set; }

		// Asks for the material to be applied again at the next draw; nothing is drawn.
		public void SetMaterialDirty()
		{
		}
	}

	public class Text : Graphic
	{
		protected Text()
		{
		}

		public string text { get; set; } = "";

		public Font font { get; set; }
	}

	public class Image : Graphic
	{
		float fillAmountValue = 1f;

		protected Image()
		{
		}

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fillAmountValue; }
			set { fillAmountValue = Mathf.Clamp01(value); }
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

	public class RawImage : Graphic
	{
		protected RawImage()
		{
		}

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
