using UnityEngine;

/// <summary>
/// Base for level kinds; subclasses override CreateLevel to build content.
/// </summary>
public class LevelBase : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Base version builds nothing.
    /// </summary>
    public virtual void CreateLevel()
    {
    }
}
