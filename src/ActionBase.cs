/*
 * Base component for timed actions. Action() arms a countdown of delay seconds, and Update counts
 * it down and runs DoActionInternal once it reaches zero. IsFinished is what controllers poll.
 * Subclasses override DoActionInternal for the effect, and the Internal hooks for duration and
 * completion.
 */
using UnityEngine;


[System.Serializable]
public class ActionBase : MonoBehaviour
{
	[HideInInspector]
	public bool waitForAction = true;
	public float delay = 0.0f;
	private bool started = false;
	private float timeToStart = 0.0f;
	private float playTimeLeft = 0.0f;


	void Start()
	{
		
	}
	
	virtual public void Update()
	{
		if( started == true )
		{
			timeToStart -= Time.deltaTime;
			if(timeToStart <= 0.0f)
			{
				started = false;
				DoActionInternal(); 
				playTimeLeft = GetPlayTime();
			}
		}
		playTimeLeft -= Time.deltaTime;
	}
	
	public void Action()
	{
		started = true;
		timeToStart = delay;
	}
	
	public float GetPlayTime()
	{
		return delay + GetPlayTimeInternal();
	}
	
	public virtual bool IsFinished()
	{
		// Stays false until Update has counted the armed delay below zero, which is the same frame
		// the action fires.
		if(timeToStart >= 0.0f)
		{
			return false;
		}
		
		return IsFinishedInternal();
	}
	
	protected virtual bool IsFinishedInternal()
	{
		return true;
	}
	
	protected virtual float GetPlayTimeInternal()
	{
		return 0.0f;
	}
	
	protected virtual void DoActionInternal()
	{
	}
	
	virtual public void OnInspectorUpdate() {}
	virtual public void OnInspectorCustomGui() {}
}
