// Stand-in for Unity's coroutine handles and yield instructions; Host runs them each frame.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done;
		// Resumes when waitFor is done and Time.time has reached resumeAt, never twice in one frame.
		internal Coroutine waitFor;
		internal float resumeAt;
		internal int frame;

		internal Coroutine() { }
	}
}
