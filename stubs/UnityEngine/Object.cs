// Stand-in for Unity's Object: naming, "destroyed equals null", Instantiate, Destroy and FindObjectsOfType.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			if (a is null || b is null)
				return (a is null || a.destroyed) && (b is null || b.destroyed);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => (o is null || o is Object) && this == (Object)o;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";

		public static void Destroy(Object obj, float t = 0f) => Host.pending.Add((obj, Time.time + t));
		/// <summary>
		/// Does nothing here, whereas in Unity the object survives the loading of another scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// Components of active objects, in hierarchy order, as an array of the requested type.
		public static Object[] FindObjectsOfType(System.Type type)
		{
			var found = new List<Component>();
			foreach (Transform root in Host.roots.ToArray())
				foreach (Component c in root.GetComponentsInChildren<Component>())
					if (type.IsInstanceOfType(c))
						found.Add(c);
			var result = (Object[])System.Array.CreateInstance(type, found.Count);
			((ICollection)found).CopyTo(result, 0);
			return result;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original) => Clone(original, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		// Copies the whole hierarchy of a GameObject (or of a component's object), then wakes the copy.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null)
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Shell(source, map);
			foreach (var pair in map)
				if (pair.Key is Component c)
					CopyFields(c, pair.Value, map);
			Transform t = copy.transform;
			t.parentLink = null;
			Host.roots.Add(t);
			t.localPosition = position ?? source.transform.position;
			t.localRotation = position.HasValue ? rotation : source.transform.rotation;
			copy.name = source.name + "(Clone)";
			copy.SyncTree();
			return (Object)map[original];
		}

		// New objects and components for the tree, scripts made with their constructors.
		static GameObject Shell(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, (Transform)System.Activator.CreateInstance(source.transform.GetType(), true)) { activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform.children)
				Shell(child.gameObject, map);
			return copy;
		}

		// Engine types keep all their fields; scripts keep what Unity serialises.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (System.Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				if (t != typeof(MonoBehaviour))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(System.NonSerializedAttribute), false) && Serialized(f.FieldType))
							f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out object mapped) ? mapped : o;
				case System.Array a:
					var array = (System.Array)a.Clone();
					for (int i = 0; i < a.Length; i++)
						array.SetValue(CopyValue(a.GetValue(i), map), i);
					return array;
				case IList l when l.GetType().IsGenericType:
					var list = (IList)System.Activator.CreateInstance(l.GetType());
					foreach (object item in l)
						list.Add(CopyValue(item, map));
					return list;
				case IDictionary d:
					return System.Activator.CreateInstance(d.GetType(), d);
			}
			if (!Deep(value.GetType()))
				return value;
			object copy = System.Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, copy, map);
			return copy;
		}

		// The field kinds Unity serialises.
		static bool Serialized(System.Type t)
		{
			if (t.IsArray)
				return Serialized(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Assembly == typeof(Object).Assembly || Deep(t);
		}

		// The game's own [System.Serializable] classes and structs, copied field by field.
		static bool Deep(System.Type t) => t.IsDefined(typeof(System.SerializableAttribute), false) && !t.IsEnum && !t.IsPrimitive
			&& !typeof(System.Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly;
	}
}
