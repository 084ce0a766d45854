// The game's tweener: runs lists of TweenParam on objects, on its own clock.
using System.Collections.Generic;
using UnityEngine;

public enum TweenType
{
	X,
	Y,
	XSCALE,
	YSCALE,
	XMATPARAM,
	YMATPARAM,
	AMATPARAM
}

public enum OffsetType
{
	LOCAL,
	GLOBAL
}

public class Tween
{
	class ObjectTween
	{
		public GameObject obj;
		public List<TweenParam> parms;
		public bool loop;
		/// <summary>
		/// length is the latest endTime of any param; time is the position within the current
		/// cycle.
		/// </summary>
		public float time, length;
		/// <summary>
		/// offset holds the base of each LOCAL param and 0 otherwise; from is the start value taken
		/// when a param begins.
		/// </summary>
		public float[] offset, from;
		public int[] state;		// 0 waiting, 1 running, 2 ended in this cycle
	}

	private List<ObjectTween> tweens = new List<ObjectTween>();

	/// <summary>
	/// progress is a fraction of the length: 0.5 with a length of 2 starts at time 1, though
	/// nothing is applied until update.
	/// </summary>
	public void addObjectTween(GameObject obj, List<TweenParam> parms, bool loop = false, float progress = 0)
	{
		int n = parms.Count;
		ObjectTween tw = new ObjectTween { obj = obj, parms = parms, loop = loop,
			offset = new float[n], from = new float[n], state = new int[n] };
		for (int i = 0; i < n; ++i)
		{
			// Params ending at 1 and 3 give a length of 3.
			tw.length = System.Math.Max(tw.length, parms[i].endTime);
			// LOCAL values are offsets from the value the object has now.
			if (parms[i].offsetType == OffsetType.LOCAL)
			{
				// The offset is read now, when the tween is added, not when the param starts.
				tw.offset[i] = Get(obj, parms[i].type, parms[i].data);
			}
		}
		tw.time = progress * tw.length;
		tweens.Add(tw);
	}

	public void update(float deltaTime)
	{
		// Walks backward so RemoveAt does not skip the next entry.
		for (int i = tweens.Count - 1; i >= 0; --i)
		{
			ObjectTween tw = tweens[i];
			// Unity's == makes a destroyed object count as null, so its tween is dropped.
			if (tw.obj == null)
			{
				tweens.RemoveAt(i);
				continue;
			}
			tw.time += deltaTime;
			// With a length of 2 and time reaching 2.1, the cycle is first finished at 2, states
			// are reset so every param starts again, and time becomes 0.1.
			if (tw.loop && tw.time >= tw.length)
			{
				// Ends the cycle, then starts over.
				Apply(tw, tw.length);
				System.Array.Clear(tw.state, 0, tw.state.Length);
				tw.time %= tw.length;
			}
			Apply(tw, tw.time);
			// A one-shot tween is removed only after the Apply above, so its end values are set.
			if (!tw.loop && tw.time >= tw.length)
			{
				tweens.RemoveAt(i);
			}
		}
	}

	public void clear()
	{
		tweens.Clear();
	}

	public List<Vector2> getPoints(GameObject obj)
	{
		// Only the first tween on the object is used.
		ObjectTween tw = tweens.Find(t => t.obj == obj);
		if (tw == null)
		{
			return null;
		}
		// Sorted and without duplicates, the start and end times of X and Y params become the key
		// points.
		SortedSet<float> times = new SortedSet<float>();
		foreach (TweenParam p in tw.parms)
		{
			if (p.type == TweenType.X || p.type == TweenType.Y)
			{
				times.Add(p.initTime);
				times.Add(p.endTime);
			}
		}
		List<Vector2> points = new List<Vector2>();
		foreach (float t in times)
		{
			points.Add(new Vector2(ValueAt(tw, TweenType.X, t), ValueAt(tw, TweenType.Y, t)));
		}
		return points;
	}

	void Apply(ObjectTween tw, float t)
	{
		for (int i = 0; i < tw.parms.Count; ++i)
		{
			TweenParam p = tw.parms[i];
			// Skips params that ended this cycle or have not started yet.
			if (tw.state[i] == 2 || t < p.initTime)
			{
				continue;
			}
			if (tw.state[i] == 0)
			{
				// float.MinValue starts from the value the object has when the param starts.
				tw.from[i] = p.initValue == float.MinValue ? Get(tw.obj, p.type, p.data) : tw.offset[i] + p.initValue;
				tw.state[i] = 1;
			}
			// With GLOBAL the offset is 0, so endValue is an absolute value.
			float to = tw.offset[i] + p.endValue;
			if (t >= p.endTime)
			{
				// Snaps exactly to the end and marks the param ended, so a large deltaTime that
				// jumps past endTime still lands on the end value.
				Set(tw.obj, p, to);
				tw.state[i] = 2;
			}
			else
			{
				Set(tw.obj, p, p.easing(t - p.initTime, tw.from[i], to - tw.from[i], p.endTime - p.initTime));
			}
		}
	}

	// Where the params of one type put the object at time t, starting from where it is now.
	float ValueAt(ObjectTween tw, TweenType type, float t)
	{
		// Starts from the object's current value; the data is not needed for X or Y, the only
		// types getPoints asks for.
		float v = Get(tw.obj, type, null);
		for (int i = 0; i < tw.parms.Count; ++i)
		{
			TweenParam p = tw.parms[i];
			if (p.type == type && p.initTime <= t)
			{
				// A param starting at float.MinValue carries on from the value left by the earlier
				// params of the same type.
				float from = p.initValue == float.MinValue ? v : tw.offset[i] + p.initValue;
				float to = tw.offset[i] + p.endValue;
				v = t >= p.endTime ? to : p.easing(t - p.initTime, from, to - from, p.endTime - p.initTime);
			}
		}
		return v;
	}

	static Material GetMaterial(GameObject obj)
	{
		return obj.GetComponent<Renderer>().materials[0];
	}

	static float Get(GameObject obj, TweenType type, object data)
	{
		switch (type)
		{
		// X and Y are world position; the scale types are local scale.
		case TweenType.X: return obj.transform.position.x;
		case TweenType.Y: return obj.transform.position.y;
		case TweenType.XSCALE: return obj.transform.localScale.x;
		case TweenType.YSCALE: return obj.transform.localScale.y;
		case TweenType.XMATPARAM: return GetMaterial(obj).GetVector((string)data).x;
		case TweenType.YMATPARAM: return GetMaterial(obj).GetVector((string)data).y;
		// AMATPARAM falls here and reads the alpha of a material color.
		default: return GetMaterial(obj).GetColor((string)data).a;
		}
	}

	static void Set(GameObject obj, TweenParam p, float v)
	{
		switch (p.type)
		{
		case TweenType.X: Utils.SetX(obj, v); break;
		case TweenType.Y: Utils.SetY(obj, v); break;
		case TweenType.XSCALE: Utils.SetScaleX(obj, v); break;
		case TweenType.YSCALE: Utils.SetScaleY(obj, v); break;
		case TweenType.XMATPARAM: Utils.SetMParamX(obj, (string)p.data, v); break;
		case TweenType.YMATPARAM: Utils.SetMParamY(obj, (string)p.data, v); break;
		case TweenType.AMATPARAM: Utils.SetMParamA(obj, (string)p.data, v); break;
		}
	}
}
