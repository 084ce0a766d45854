using UnityEngine;

[ExecuteInEditMode]
public class ChooseLevelImageFit : MonoBehaviour
{
    /// <summary>
    /// Both sizes share a 4:3 ratio: 700x525 and 300x225.
    /// </summary>
    public static Vector2 imageSize = new Vector2(700, 525);
    public static Vector2 elementSize = new Vector2(300, 225);

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
