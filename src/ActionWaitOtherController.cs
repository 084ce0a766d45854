/*
 * Holds back its own actions until every referenced controller is destroyed or empty. It then runs
 * them and, when they finish, reports to the current LogicState a single time.
 */
using UnityEngine;

public class ActionWaitOtherController : ActionControllerBase
{
	enum ItemState
	{
		Stay,
		WaitForFinish,
		Done
	};
	public ActionControllerBase[] controllers;
	
	private ItemState state;
	
	protected override void Update()
	{
		bool isAllDisable = true;
		if(state == ItemState.Stay)
		{
			for(int i=0; i!=controllers.Length; i++)
			{
				// Unity's bool conversion treats destroyed controllers as false, so only live ones
				// keep this controller waiting.
				if(controllers[i])
				{
					isAllDisable = false;
					break;
				}
			}
			if(isAllDisable)
			{
				StartActions();
				state = ItemState.WaitForFinish;
			}
		}
		else if(state == ItemState.WaitForFinish)
		{
			if(CheckForFinishActions())
			{
				LogicState logicState = Game.Instance.GetState() as LogicState;
				logicState.OnActionFinished(this, stageOrder != PermanentOrder);
				state = ItemState.Done;
			}
		}
	}
	
	public override bool IsActive()
	{
		return state != ItemState.Stay;
	}
}
