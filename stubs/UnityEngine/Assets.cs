// Part of the Unity engine stand-in: art assets (Sprite, Texture, Texture2D, Cubemap, Material, Font, AudioClip), blank placeholders that hold their values.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected Texture()
		{
		}

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// Coordinates wrap around, as with the default repeat wrap mode.
		public Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0)
				return Color.clear;
			return pixels[Wrap(y, height) * width + Wrap(x, width)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (width <= 0 || height <= 0)
				return;
			pixels[Wrap(y, height) * width + Wrap(x, width)] = color;
		}

		public void Apply()
		{
		}

		static int Wrap(int value, int size)
		{
			value %= size;
			return value < 0 ? value + size : value;
		}
	}

	public class Cubemap : Texture
	{
		Cubemap()
		{
		}
	}

	public class Sprite : Object
	{
		public Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.rect = rect;
			if (texture != null)
				sprite.name = texture.name;
			return sprite;
		}

		public Rect rect { get; private set; }
		public float pixelsPerUnit { get { return 100f; } }
		public Vector4 border { get { return new Vector4(); } }

		// In world units.
		public Bounds bounds
		{
			get { return new Bounds(new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
		}
	}

	// Shader values are set by the scripts and read by nothing but the shader, so only the colour and texture are kept.
	public class Material : Object
	{
		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Color color { get; set; } = Color.white;

		public Texture mainTexture { get; set; }

		public void SetFloat(string name, float value)
		{
		}

		public void SetTexture(string name, Texture value)
		{
		}
	}

	public class Font : Object
	{
		Font()
		{
		}
	}

	public class AudioClip : Object
	{
		public AudioClip()
		{
		}

		public float length { get { return 0f; } }
	}
}
