// Stand-in for Unity's Component, Behaviour and MonoBehaviour: scripts, their messages and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				(this as MonoBehaviour)?.Sync();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// awake: Awake has run; on: OnEnable has run without a later OnDisable; started: Start has run.
		internal bool awake, on, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

		// The method may be private or in a base class; it gets the value if it takes a parameter.
		public Coroutine StartCoroutine(string methodName, object value = null) =>
			Host.StartCoroutine(this, (IEnumerator)Host.Call(Host.Method(GetType(), methodName), this, value), methodName);

		public void StopCoroutine(string methodName) => Host.StopCoroutines(c => c.owner == this && c.name == methodName);
		public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(c => c == routine);
		public void StopAllCoroutines() => Host.StopCoroutines(c => c.owner == this);

		internal void Message(string name)
		{
			if (Host.Method(GetType(), name) is System.Reflection.MethodInfo m)
				Host.Call(m, this, null);
		}

		// Awake once the object is active, then OnEnable/OnDisable as enabled and activity change.
		internal void Sync()
		{
			if (destroyed)
				return;
			if (!awake && gameObject.activeInHierarchy)
			{
				awake = true;
				Message("Awake");
			}
			bool want = enabled && gameObject.activeInHierarchy;
			if (want != on)
			{
				on = want;
				Message(want ? "OnEnable" : "OnDisable");
			}
			if (!gameObject.activeInHierarchy)
				StopAllCoroutines();
		}
	}
}
