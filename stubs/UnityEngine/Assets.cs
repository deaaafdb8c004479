// Part of the Unity engine stand-in: art assets (Sprite, Texture, Texture2D, Cubemap, Material, Font, AudioClip), blank placeholders that hold their values.
namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture()
		{
		}

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		Texture2D()
		{
			m_Pixels = new Color[0];
		}

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
		}

		// Coordinates wrap around, as with the default repeat wrap mode.
		public Color GetPixel(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0)
				return Color.clear;
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (m_Width <= 0 || m_Height <= 0)
				return;
			m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)] = color;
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
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;
		Vector4 m_Border;

		public Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.m_Rect = rect;
			sprite.m_Pivot = pivot;
			if (texture != null)
				sprite.name = texture.name;
			return sprite;
		}

		public Rect rect { get { return m_Rect; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }

		// Pivot is given as a fraction of the rect; the bounds are in world units.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public class Material : Object
	{
		System.Collections.Generic.Dictionary<string, float> m_Floats = new System.Collections.Generic.Dictionary<string, float>();
		System.Collections.Generic.Dictionary<string, Texture> m_Textures = new System.Collections.Generic.Dictionary<string, Texture>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			m_Floats = new System.Collections.Generic.Dictionary<string, float>(source.m_Floats);
			m_Textures = new System.Collections.Generic.Dictionary<string, Texture>(source.m_Textures);
		}

		public Color color { get; set; } = Color.white;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public void SetTexture(string name, Texture value)
		{
			m_Textures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			return m_Textures.TryGetValue(name, out value) ? value : null;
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
