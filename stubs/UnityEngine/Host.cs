// NOT part of Unity: the host that plays frames of the stand-in engine (the example and tests drive it).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float time)> pending = new List<(Object, float)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		// Time; for active scripts present when the frame began, every due Start, then every Update;
		// then the animators, coroutines, destroys that are due, and finally this frame's input is
		// forgotten.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.frameCount++;
			MonoBehaviour[] present = scripts.ToArray();
			foreach (MonoBehaviour m in present)
				if (m.on && !m.started)
				{
					m.started = true;
					m.Message("Start");
				}
			foreach (MonoBehaviour m in present)
				if (m.on && m.started)
					m.Message("Update");
			foreach (Animator a in Object.FindObjectsOfType(typeof(Animator)))
				a.Update(0);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.frame != Time.frameCount && (c.waitFor == null || c.waitFor.done) && Time.time >= c.resumeAt)
					Step(c);
			for (int i = 0; i < pending.Count; i++)
				if (pending[i].time <= Time.time)
				{
					Object o = pending[i].obj;
					pending.RemoveAt(i--);
					Kill(o);
				}
			Input.touches = new Touch[0];
			Input.keys.Clear();
		}

		public static void SetTouches(params Touch[] touches) => Input.touches = touches;

		public static void PressKey(KeyCode key) => Input.keys.Add(key);

		// The objects at the top of the scene, active or not, for the example's look.
		public static GameObject[] Roots() => roots.Select(t => t.gameObject).ToArray();

		// Quits the scene: everything is destroyed and the clock restarts, ready for a new scene.
		public static void EndRun()
		{
			foreach (MonoBehaviour m in scripts.ToArray())
				m.Message("OnApplicationQuit");
			foreach (Transform root in roots.ToArray())
				Kill(root.gameObject);
			roots.Clear();
			scripts.Clear();
			coroutines.Clear();
			pending.Clear();
			Input.touches = new Touch[0];
			Input.keys.Clear();
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
		}

		// The most derived instance method of that name, whatever its access.
		internal static MethodInfo Method(System.Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (System.Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[(type, name)] = m;
			}
			return m;
		}

		// Calls a script's method, with the value if it takes one; what it throws is logged, as Unity does.
		internal static object Call(MethodInfo m, object target, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (System.Exception e)
			{
				Log(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		// Type, message and the first two stack lines.
		static void Log(System.Exception e)
		{
			string[] stack = (e.StackTrace ?? "").Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
			Debug.LogError(string.Join("\n", new[] { e.GetType().Name + ": " + e.Message }.Concat(stack.Take(2))));
		}

		// Runs the routine up to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(System.Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.FindAll(which))
				c.done = true;
			coroutines.RemoveAll(which);
		}

		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.waitFor = null;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Log(e);
				more = false;
			}
			if (c.done)
				return;
			if (!more)
			{
				// Ended: whoever waits for it goes on at once.
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine w in coroutines.ToArray())
					if (w.waitFor == c && !w.done)
						Step(w);
				return;
			}
			c.waitFor = c.routine.Current as Coroutine;
			c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}

		// Destroys now: a component, or an object with its children (OnDisable, OnDestroy, coroutines end).
		internal static void Kill(Object o)
		{
			if (o == null)
				return;
			if (o is GameObject g)
			{
				(g.transform.parentLink is null ? roots : g.transform.parentLink.children).Remove(g.transform);
				Retire(g);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				Retire(c);
			}
			else
				o.destroyed = true;
		}

		static void Retire(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				Retire(c);
			foreach (Transform child in g.transform.children.ToArray())
				Retire(child.gameObject);
			g.destroyed = true;
		}

		static void Retire(Component c)
		{
			if (c is MonoBehaviour m && !m.destroyed)
			{
				if (m.on)
				{
					m.on = false;
					m.Message("OnDisable");
				}
				if (m.awake)
					m.Message("OnDestroy");
				m.StopAllCoroutines();
				scripts.Remove(m);
			}
			c.destroyed = true;
		}
	}
}
