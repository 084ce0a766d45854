/*
 * Plays a named Animator state as an action, reports lengthTime as its play time, and finishes
 * when layer 0 reaches normalized time 1.
 */
using UnityEngine;

public class ActionPlayAnim : ActionBase
{
	public Animator animator;

	[HideInInspector]
	public string stateName;

	[HideInInspector]
	public float lengthTime;

	void Start ()
	{
	}

	public override void Update()
	{
		base.Update();
	}

	protected override void DoActionInternal()
	{
		Debug.Log("Play animation - " + stateName);
		// Restarts the state from time zero. The zero-delta Update applies it at once, so the
		// finish check reads the new state instead of the old one.
		animator.Play(stateName, -1, 0.0f);
		animator.Update(0.0f);
	}

	protected override float GetPlayTimeInternal()
	{
		return lengthTime;
	}

	protected override bool IsFinishedInternal()
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		return info.normalizedTime >= 1.0f;
	}

	public override void OnInspectorUpdate()
	{
		base.OnInspectorUpdate();
	}
}
