/*
 * When the action fires, duplicates the target at its position and rotation, activates the copy
 * and places it under the target's parent.
 */
using UnityEngine;


public class ActionCloneObject : ActionBase 
{
	public GameObject target;

	protected override void DoActionInternal()
	{		
		if(target)		
		{		
			GameObject clone = Instantiate(target, target.transform.position, target.transform.rotation) as GameObject;
			clone.SetActive(true);
			clone.transform.parent = target.transform.parent;
		}
	}	
}
