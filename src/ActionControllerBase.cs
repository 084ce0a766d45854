/*
 * Base for input controllers that drive the ActionBase components on their object and children.
 * Presses reach the subclass hook only while IsActive is false, while releases always do.
 * StartActions arms every action, and CheckForFinishActions polls them until all report finished.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ActionControllerBase : MonoBehaviour 
{
	[HideInInspector]
	public int stageOrder = PermanentOrder;
	
	public static int PermanentOrder = -1;

	virtual protected void Update () 
	{
	}
	
	void OnInputDown()
	{
		if(IsActive())
			return;
		
		OnInputDownInternal();
    }

	void OnInputUp()
	{
		OnInputUpInternal();
    }

	protected bool CheckForFinishActions()
	{
		bool finished = true;
		
		// Actions are looked up again on every call, and an object with no actions counts as
		// finished immediately.
		ActionBase[] actions = this.gameObject.GetComponentsInChildren<ActionBase>();
		foreach(ActionBase action in actions)
		{
			if(!action.IsFinished())
			{
				finished = false;
				break;
			}
		}

		return finished;
	}

	protected void StartActions()
	{
		ActionBase[] actions = this.gameObject.GetComponentsInChildren<ActionBase>();
		foreach(ActionBase action in actions)
		{
			action.Action();
		}		
	}
	
	virtual protected void OnInputDownInternal() {}
	virtual protected void OnInputUpInternal() {}
	
	virtual public bool IsActive(){ return false; }
	virtual public void ShowNotify(GameObject notifyObject) {}
	
	virtual protected void OnDrawGizmos()
	{
	}
}
