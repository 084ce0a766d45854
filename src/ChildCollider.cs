using UnityEngine;

public class ChildCollider : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnInputDown()
	{
		if(enabled)
		{
			// Passes taps from a child collider up to the parent, so the parent's handlers work
			// without a collider of their own; a disabled component passes nothing.
			transform.parent.SendMessage("OnInputDown", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnInputClick()
	{
		if(enabled)
		{
			transform.parent.SendMessage("OnInputClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
