using UnityEngine;

/// <summary>
/// Both callbacks below have empty bodies, so this component does nothing at run time.
/// </summary>
public class ButtonChangeSprite : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
