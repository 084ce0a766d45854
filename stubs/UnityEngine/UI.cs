// Stand-in for Unity's UI components Image, Text and ScrollRect: plain state, no layout or drawing.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public Vector2 velocity;
		public float elasticity = 0.1f;
		public float horizontalNormalizedPosition, verticalNormalizedPosition;

		public Vector2 normalizedPosition
		{
			get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
			set
			{
				horizontalNormalizedPosition = value.x;
				verticalNormalizedPosition = value.y;
			}
		}
	}
}
