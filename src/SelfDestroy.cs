/*
 * Removes its game object a set number of seconds after it starts.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour 
{
	public float timeToDestroy = 1.0f;

	// Use this for initialization
	void Start () 
	{
		Destroy(gameObject, timeToDestroy);
	}

	void DestroyGameObject()
	{
		Destroy(gameObject);
	}
}
