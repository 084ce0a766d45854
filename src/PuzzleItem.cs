using UnityEngine;

public class PuzzleItem : MonoBehaviour
{
	/// <summary>
	/// Per-axis multiplier on a piece's tray size; DragPuzzleItem.InitItem takes it as scaleKoef.
	/// </summary>
	public Vector2 scaleKoef = new Vector2(1f, 1f);

	// Use this for initialization
	void Start ()
	{
	}
	
	void OnEnable()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
