/*
 * Transition effect object; transitionTime is its full length in seconds.
 */
using UnityEngine;

public class Transition : MonoBehaviour 
{
	public float transitionTime = 2.0f;
}
