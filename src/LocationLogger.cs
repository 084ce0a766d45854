using UnityEngine;

public class LocationLogger : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Logs every frame while enabled, so output scales with frame rate.
		Debug.Log("Location - "+ this.transform.position);
	}
}
