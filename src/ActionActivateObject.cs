/*
 * Shows or hides the target object when the action fires, if a target is set.
 */
using UnityEngine;


public class ActionActivateObject : ActionBase 
{
	public GameObject target;
	public bool activate = true;
	
	protected override void DoActionInternal()
	{
		if(target)
		{
			target.SetActive(activate);
		}
	}	
}
