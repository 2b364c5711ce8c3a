// Stand-ins for Unity's rendering objects (Shader, Material, Texture, Texture2D, Mesh, MeshFilter, Renderer, MeshRenderer, GUIText): they keep what the code sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color = Color.white;

		public Material(Shader shader)
		{
			name = shader == null ? "" : shader.name;
		}

		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : color;
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return textures.TryGetValue(propertyName, out texture) ? texture : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return offsets.TryGetValue(propertyName, out offset) ? offset : new Vector2(0f, 0f);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 scale;
			return scales.TryGetValue(propertyName, out scale) ? scale : new Vector2(1f, 1f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}

		internal string Describe()
		{
			List<string> parts = new List<string>();
			foreach (string key in offsets.Keys)
			{
				parts.Add(key + " offset " + GetTextureOffset(key) + " scale " + GetTextureScale(key));
			}
			return string.Join(", ", parts);
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels = new Color[0];

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>
		/// Returns the nearest pixel without blending, and white for an empty texture, while Unity
		/// interpolates between neighbouring pixels.
		/// </summary>
		public Color GetPixelBilinear(float u, float v)
		{
			if (pixels.Length == 0)
			{
				return Color.white;
			}
			int x = Mathf.Clamp(Mathf.FloorToInt(u * width), 0, width - 1);
			int y = Mathf.Clamp(Mathf.FloorToInt(v * height), 0, height - 1);
			return pixels[y * width + x];
		}

		/// <summary>
		/// Decodes nothing and keeps the size: any non-empty data counts as success, while Unity
		/// decodes PNG or JPG bytes and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}
	}

	public sealed class Mesh : Object
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public class Renderer : Component
	{
		Material materialValue;

		public bool enabled = true;
		public Material sharedMaterial;

		public Material material
		{
			get
			{
				if (materialValue == null)
				{
					materialValue = sharedMaterial == null ? new Material(Shader.Find("Diffuse")) : (Material)Instantiate(sharedMaterial);
				}
				return materialValue;
			}
			set { materialValue = value; }
		}

		internal override string Describe()
		{
			return materialValue == null ? null : materialValue.Describe();
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class GUIText : Behaviour
	{
		public string text;

		internal override string Describe()
		{
			return text;
		}
	}
}
