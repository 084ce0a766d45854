// Stand-in for Unity's Animation, Animator and ParticleSystem: they only remember what was played.
// As in Unity, a Play takes effect at the animator's next update: the host's, after the frame's
// Update calls, or a script's Update(0).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Component
	{
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; }

		public AnimatorStateInfo(float normalizedTime)
		{
			this.normalizedTime = normalizedTime;
		}
	}

	public class Animator : Behaviour
	{
		readonly float stateLength = 1f;
		public string currentState { get; private set; }
		string nextState;
		float playTime, startTime, nextTime;
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			nextState = stateName;
			nextTime = normalizedTime;
		}

		public void Update(float deltaTime)
		{
			if (nextState == null)
				return;
			currentState = nextState;
			playTime = Time.time;
			startTime = nextTime;
			nextState = null;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo((Time.time - playTime) / stateLength + startTime);

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name)
				h = h * 31 + c;
			return h;
		}

		public void SetBool(int id, bool value) => bools[id] = value;
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
		public bool GetBool(string name) => GetBool(StringToHash(name));
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
