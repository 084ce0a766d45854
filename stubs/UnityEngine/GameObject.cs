// Stand-in for Unity's GameObject: a named, activatable holder of components, always with a Transform.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object") : this(name, new Transform())
		{
			Host.roots.Add(transform);
		}

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			Attach(transform);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parentLink is null || transform.parentLink.gameObject.activeInHierarchy);

		// First active object whose name (or "A/B/C" path ending at it, "/A/..." from a root) matches.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (Transform root in Host.roots.ToArray())
				foreach (Transform t in root.GetComponentsInChildren<Transform>())
					if (Matches(t, path, path.Length - 1))
						return t.gameObject;
			return null;
		}

		static bool Matches(Transform t, string[] path, int i) =>
			i < 0 || (path[i] == "" ? t is null : !(t is null) && t.name == path[i] && Matches(t.parentLink, path, i - 1));

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			SyncTree();
		}

		// Brings every script below in line with its object's activity (Awake, OnEnable, OnDisable).
		internal void SyncTree()
		{
			foreach (Component c in components.ToArray())
				(c as MonoBehaviour)?.Sync();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.SyncTree();
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m)
				Host.scripts.Add(m);
			else if (c is Transform t)
				transform = t;
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(System.Type type)
		{
			if (type == typeof(RectTransform))
				return ToRectTransform();
			Component c = Attach((Component)System.Activator.CreateInstance(type, true));
			(c as MonoBehaviour)?.Sync();
			return c;
		}

		// UI objects: the Transform is replaced by a RectTransform in the same place of the hierarchy.
		RectTransform ToRectTransform()
		{
			if (transform is RectTransform rt)
				return rt;
			Transform old = transform;
			var r = new RectTransform { parentLink = old.parentLink, children = old.children, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			List<Transform> siblings = old.parentLink is null ? Host.roots : old.parentLink.children;
			siblings[siblings.IndexOf(old)] = r;
			foreach (Transform child in r.children)
				child.parentLink = r;
			components.Remove(old);
			old.destroyed = true;
			components.Insert(0, r);
			r.gameObject = this;
			transform = r;
			return r;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		// This object, then its children depth-first; inactive ones are skipped unless asked for.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			foreach (Transform child in transform.children)
				if (includeInactive || child.gameObject.activeSelf)
					child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		// Calls the method of that name, whatever its access, on every script of an active object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && Host.Method(c.GetType(), methodName) is MethodInfo m)
					{
						received = true;
						Host.Call(m, c, value);
					}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
