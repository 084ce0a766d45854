/*
 * Builds and plays a tween that moves its GameObject along a path set in the inspector. The path
 * is a spline or polyline through stored points, an ellipse around the object's position, or a
 * back-and-forth shake. Start builds the tween if tweenEnable is set and starts playback if
 * playOnStart is set. Update advances the Tween only in play mode and while tweenActive is true,
 * and the play and pause methods just set that flag. When the object is selected, the editor draws
 * the path as gizmos.
 */
using System.Collections.Generic;

using UnityEngine;
using System;

public class TweenObject : MonoBehaviour
{
	public enum ETweenType
	{
		Spline,
		Line,
		Circle,
		Shake
	}
	
	public enum EEasing
	{
		Linear,
		SineIn,
		SineOut
	}

	[Serializable]
	public class _TweenPathData
	{
		public Vector3 pos = Vector3.zero;
		public EEasing easing;
	}

	[HideInInspector]
	public bool tweenEnable;
	
	[HideInInspector]
	public ETweenType tweenType;
	
	[HideInInspector]
	public float tweenProgress;

	/// <summary>
	/// Gate for Update. Start sets it from playOnStart, and PlayTween and PauseTween set it later.
	/// </summary>
	private bool tweenActive = false;
	
	[HideInInspector]
	public bool loop = true;
	
	[HideInInspector]
	public bool playOnStart = true;
	
	[HideInInspector]
	public bool localSpace = true;
	
	[HideInInspector]
	public List<_TweenPathData> tweenPathData = new List<_TweenPathData>();
	
	[HideInInspector]
	public float tweenPathTime = 10f;
	
	[HideInInspector]
	public float tweenRadiusH = 1f;
	
	[HideInInspector]
	public float tweenRadiusV = 1f;
	
	[HideInInspector]
	public float shakeRadius = 0.1f;
	
	public Tween tweener = new Tween();

	protected virtual void Start()
	{
		tweenActive = playOnStart;
		if(tweenEnable)
		{
			UpdateTweenPath(tweenProgress);
		}
	}

	protected virtual void Update()
	{
		if(Application.isPlaying)
		{
			if(tweenActive)
			{
				tweener.update(Time.deltaTime);
			}
		}
	}

	public void OffsetTweenPath(Vector3 offset)
	{
		// Shifts every stored path point by the same offset. The built tween changes only when
		// UpdateTweenPath runs again.
		for(int i=0; i<tweenPathData.Count; ++i)
		{
			tweenPathData[i].pos += offset;
		}
	}

	public void UpdateTweenPath(float progress)
	{
		if(tweenType == ETweenType.Spline || tweenType == ETweenType.Line)
		{
			if(tweenPathData.Count == 0)
			{
				return;
			}

			List<Vector2> points = new List<Vector2>();
			List<EasingCallback> easings = new List<EasingCallback>();

			// The path starts at the origin in local space, or otherwise at the object's current
			// world position. It continues with one point and one easing for each stored entry.
			points.Add(localSpace ? Vector2.zero : new Vector2(transform.position.x, transform.position.y));
			for(int i=0; i<tweenPathData.Count; ++i)
			{
				points.Add(new Vector2(tweenPathData[i].pos.x, tweenPathData[i].pos.y));

				switch(tweenPathData[i].easing)
				{
				case EEasing.Linear:
					easings.Add(new EasingCallback(Easing.Linear.easeNone));
					break;
				case EEasing.SineIn:
					easings.Add(new EasingCallback(Easing.Sine.easeIn));
					break;
				case EEasing.SineOut:
					easings.Add(new EasingCallback(Easing.Sine.easeOut));
					break;
				}
			}

			// Spline uses neither the per-point easings nor the loop flag; Line uses both.
			List<TweenParam> parms = tweenType==ETweenType.Spline ?
				TweenHelper.createSpline (tweenPathTime, points, !localSpace, 0.1f) :
					TweenHelper.createLines(tweenPathTime, points, easings, !localSpace, loop);
			
			AddTween(parms, loop, progress);
		}
		else if(tweenType == ETweenType.Circle)
		{
			// Centres an ellipse on the current world position, with radii tweenRadiusH and
			// tweenRadiusV.
			List<TweenParam> parms = TweenHelper.createCircle(tweenPathTime, transform.position.x, transform.position.y, tweenRadiusH, tweenRadiusV, true);
			AddTween(parms, loop, progress);
		}
		else if(tweenType == ETweenType.Shake)
		{
			List<TweenParam> parms = TweenHelper.createEasingLine2(tweenPathTime,
			                                                       new float[]{-shakeRadius, 0, shakeRadius, 0}, false);

			// A random start progress between 0 and 1 is used in place of the progress argument,
			// so several shaking objects move out of step.
			float timeOffset = UnityEngine.Random.Range(0f, 1f);
			AddTween(parms, loop, timeOffset);
		}
	}

	protected virtual void OnDrawGizmosSelected()
	{
		if(!tweenEnable)
		{
			return;
		}
		if(tweenType == ETweenType.Spline || tweenType == ETweenType.Line)
		{
			if(tweenPathData.Count > 0)
			{
				// Draws lines between the points the tweener reports for this object, and draws
				// nothing when it returns null.
				List<Vector2> points = tweener.getPoints(gameObject);
				if(points != null)
				{
					for(int i=1; i<points.Count; ++i)
					{
						Vector2 p0 = points[i-1];
						Vector2 p1 = points[i];
						
						Gizmos.color = Color.cyan;
						Gizmos.DrawLine(p0, p1);
					}
				}
			}
		}
		else if(tweenType == ETweenType.Circle)
		{
			// Approximates the ellipse with 30 segments, each step being 2π/30 ≈ 0.209 rad.
			int count = 30;
			float inc = 2f*Mathf.PI/count;
			
			float x = transform.position.x + tweenRadiusH*Mathf.Cos(0);
			float y = transform.position.y + tweenRadiusV*Mathf.Sin(0);
			Vector3 preVec = new Vector3(x, y, 0);
			float angle = 0+inc;
			for(int i=0; i<=count; ++i)
			{
				x = transform.position.x + tweenRadiusH*Mathf.Cos(angle);
				y = transform.position.y + tweenRadiusV*Mathf.Sin(angle);
				Vector3 curVec = new Vector3(x, y, 0);
				
				Gizmos.color = Color.cyan;
				Gizmos.DrawLine(preVec, curVec);
				
				preVec = curVec;
				angle += inc;
			}
		}
	}

	public void AddTween(List<TweenParam> tweenParams, bool loop, float progress)
	{
		tweener.addObjectTween(gameObject, tweenParams, loop, progress);
	}

	public void PlayTween(bool fromStart)
	{
		tweenActive = true;
	}
	
	public void PauseTween(bool fromStart)
	{
		tweenActive = false;
	}
	
	/// <summary>
	/// Static helper for callers that hold only the GameObject. It expects a TweenObject component
	/// on that object.
	/// </summary>
	public static void PlayTween(GameObject obj, bool fromStart)
	{
		TweenObject tw = obj.GetComponent<TweenObject>();
		tw.PlayTween(fromStart);
	}
}
