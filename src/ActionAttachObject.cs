/*
 * Moves one object under another parent when the action fires, then sets its saved world position
 * again.
 */
using UnityEngine;


public class ActionAttachObject : ActionBase 
{
	public GameObject attachedObject;
	public GameObject parentObject;

	protected override void DoActionInternal()
	{
		Vector3 startPosition = attachedObject.transform.position;
		
		attachedObject.transform.parent = parentObject.transform;
		attachedObject.transform.position = startPosition;
		
		Debug.Log("==== Attach");
	}	
}
