// Stand-in for Unity's Transform and RectTransform: local position, rotation and scale in a parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentLink;
		internal List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount => children.Count;

		public Vector3 position
		{
			get => parentLink is null ? localPosition : parentLink.TransformPoint(localPosition);
			set => localPosition = parentLink is null ? value : Divide(Quaternion.Inverse(parentLink.rotation) * (value - parentLink.position), parentLink.lossyScale);
		}

		public Quaternion rotation
		{
			get => parentLink is null ? localRotation : parentLink.rotation * localRotation;
			set => localRotation = parentLink is null ? value : Quaternion.Inverse(parentLink.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 lossyScale => parentLink is null ? localScale : Vector3.Scale(parentLink.lossyScale, localScale);

		// Keeps the world position, rotation and scale; the object wakes or sleeps if its activity changes.
		public Transform parent
		{
			get => parentLink;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				(parentLink is null ? Host.roots : parentLink.children).Remove(this);
				parentLink = value;
				(value is null ? Host.roots : value.children).Add(this);
				position = p;
				rotation = r;
				localScale = value is null ? s : Divide(s, value.lossyScale);
				if (wasActive != gameObject.activeInHierarchy)
					gameObject.SyncTree();
			}
		}

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// Component-wise a / b; an axis scaled to zero keeps a.
		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
	}

	public class RectTransform : Transform
	{
		internal RectTransform() { }

		/// <summary>
		/// Settable here, while Unity's RectTransform.rect is read-only and computed from the
		/// anchors and size.
		/// </summary>
		public Rect rect { get; set; } = new Rect(-50, -50, 100, 100);
	}
}
