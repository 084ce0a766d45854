// Stand-in for Unity's Camera, RenderTexture and Screen: an orthographic camera on a fixed screen.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable fields here, whereas in Unity they are read-only properties
		/// giving the real window size.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public class RenderTexture : Texture
	{
		public int depth;
		bool created;

		public RenderTexture(int width, int height, int depth) : base(width, height)
		{
			this.depth = depth;
		}

		public bool Create() => created = true;
		public bool IsCreated() => created;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public RenderTexture targetTexture;

		float W => targetTexture != null ? targetTexture.width : Screen.width;
		float H => targetTexture != null ? targetTexture.height : Screen.height;
		public float aspect => W / H;

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x / W - 0.5f) * 2 * orthographicSize * aspect, c.y + (s.y / H - 0.5f) * 2 * orthographicSize, c.z + s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * W, ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * H, w.z - c.z);
		}
	}
}
