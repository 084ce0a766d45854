/*
 * Draws editor gizmos at the object's position while show is true: two nested wire rectangles, a
 * translucent filled strip and an offset red wire rectangle.
 */
using UnityEngine;

public class DebugLevel : MonoBehaviour {

	public bool show = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected virtual void OnDrawGizmos()
	{
		if (!show)
			return;
		
		Gizmos.color = new Color(0.5f, 1f, 0.5f, 1f);
		// Each size has zero depth, so every box is drawn as a flat rectangle.
		Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, transform.position.z),
			new Vector3(4.0f, 3f));

		Gizmos.color = new Color(1f, 0.5f, 0.5f, 1f);
		Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y, transform.position.z),
			new Vector3(4.0f, 2.24f));

		Gizmos.color = new Color(0.3f, 0.3f, 0.9f, 0.5f);
		// A centre at x-1.7 with width 0.6 spans x-2.0 to x-1.4, flush with the left edge of the
		// 4-wide rectangles.
		Gizmos.DrawCube(new Vector3(transform.position.x - 1.7f, transform.position.y, transform.position.z),
			new Vector3(0.6f, 3f));

		Gizmos.color = new Color(1f, 0.2f, 0.2f, 0.5f);
		Gizmos.DrawWireCube(new Vector3(transform.position.x + 0.3f, transform.position.y, transform.position.z),
			new Vector3(3.2f, 2.2f));
    }
}
