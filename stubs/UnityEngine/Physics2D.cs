// Stand-in for Unity's colliders, Rigidbody2D and Physics2D line casts (no simulation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Behaviour
	{
		public virtual bool OverlapPoint(Vector2 point) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		public override bool OverlapPoint(Vector2 point)
		{
			Vector2 d = point - (Vector2)transform.TransformPoint(offset);
			Vector3 s = transform.lossyScale;
			return Mathf.Abs(d.x) <= size.x * Mathf.Abs(s.x) / 2 && Mathf.Abs(d.y) <= size.y * Mathf.Abs(s.y) / 2;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void Sleep() => velocity = Vector2.zero;
		public void WakeUp() { }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// Enabled colliders of active objects under the point: the game casts zero-length lines only.
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
		{
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Object.FindObjectsOfType(typeof(Collider2D)))
				if (c.enabled && c.OverlapPoint(start))
					hits.Add(new RaycastHit2D { collider = c });
			return hits.ToArray();
		}
	}
}
