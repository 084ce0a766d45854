using UnityEngine;

[ExecuteInEditMode]
public class CameraSize : MonoBehaviour 
{
	public float size = 1;

	// Use this for initialization
	void Start () 
	{
		AdjustSize();
	}
	
	// Update is called once per frame
	void Update () 
	{
		AdjustSize();
	}

	void AdjustSize()
	{
		Camera cam = GetComponent<Camera>();
		// Keeps the visible half-width equal to size: size 5 at aspect 2 gives 2.5.
		cam.orthographicSize = size/cam.aspect;

	}
}
