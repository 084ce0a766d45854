// Stand-in for Unity's renderers, sorting layers, Material, Shader, Texture, Sprite and Gizmos: plain state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		static readonly Dictionary<string, int> layerIds = new Dictionary<string, int> { { "Default", 0 } };

		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material shared, own;
		Material[] array;

		// Layers are drawn in the order their names are first seen, Default first; as in Unity, their
		// unique ids do not follow that order: 0, -1, -2...
		public int sortingLayerID
		{
			get
			{
				if (!layerIds.TryGetValue(sortingLayerName, out int id))
					layerIds[sortingLayerName] = id = -layerIds.Count;
				return id;
			}
		}

		public Material sharedMaterial
		{
			get => shared;
			set { shared = value; own = null; array = null; }
		}

		// The first read makes the renderer's own copy of the shared material.
		public Material material
		{
			get
			{
				if (own == null && shared != null)
					shared = own = new Material(shared);
				return own;
			}
			set { sharedMaterial = value; own = value; }
		}

		public Material[] materials => array ?? (material == null ? new Material[0] : array = new[] { material });
	}

	public static class SortingLayer
	{
		public static int GetLayerValueFromID(int id) => -id;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>
		/// Any name gives a shader here, while Unity's Shader.Find returns null for an unknown
		/// shader.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Vector2> offsets, scales;
		readonly Dictionary<string, Texture> textures;
		readonly Dictionary<string, Vector4> vectors;
		readonly Dictionary<string, Color> colors;

		public Material(Shader shader)
		{
			this.shader = shader;
			offsets = new Dictionary<string, Vector2>();
			scales = new Dictionary<string, Vector2>();
			textures = new Dictionary<string, Texture>();
			vectors = new Dictionary<string, Vector4>();
			colors = new Dictionary<string, Color>();
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			textures = new Dictionary<string, Texture>(source.textures);
			vectors = new Dictionary<string, Vector4>(source.vectors);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetTextureOffset(string name, Vector2 v) => offsets[name] = v;
		public void SetTextureScale(string name, Vector2 v) => scales[name] = v;
		public void SetTexture(string name, Texture t) => textures[name] = t;
		public void SetVector(string name, Vector4 v) => vectors[name] = v;
		public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;
		public void SetColor(string name, Color c) => colors[name] = c;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.clear;
	}

	public class Texture : Object
	{
		public int width, height;

		protected Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Texture2D texture { get; private set; }

		/// <summary>
		/// The pivot argument is ignored here, while Unity keeps it as the sprite's pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// Nothing is drawn here, while Unity draws gizmos in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
