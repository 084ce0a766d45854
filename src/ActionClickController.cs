/*
 * Runs this object's actions on a click. A press reports to the current LogicState, arms every
 * child action and marks the controller active. Update then polls until all actions finish and
 * reports back, passing whether the controller has a stage order.
 */
using UnityEngine;

public class ActionClickController : ActionControllerBase 
{

	const string notifyAnimName = "HandClickNotify";
	
	protected bool active = false;

	protected override void OnInputDownInternal()
	{
		LogicState state = Game.Instance.GetState() as LogicState;
		if (state == null)
			return;
		
		state.OnAction(this);
		
		StartActions();		
		active = true;
	}
	
	protected override void Update()
	{		
		// While active, the base class ignores further presses, so a click cannot restart
		// unfinished actions.
		if(active)
		{
			if(CheckForFinishActions())
			{
				LogicState state = Game.Instance.GetState() as LogicState;
				state.OnActionFinished(this, stageOrder != PermanentOrder);
				active = false;				
			}
		}
	}

	public override bool IsActive()
	{
		return active;
	}

	public override void ShowNotify(GameObject notifyObject)
	{
		notifyObject.transform.position = this.transform.position;						

		Animator animator = notifyObject.GetComponent<Animator>();		
		animator.Play(notifyAnimName, -1, 0.0f);
	}
}
