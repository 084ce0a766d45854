/*
 * Replaces the sibling Text component's string with the localized value of locText at Start and
 * whenever UpdateText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string locText;
   
    // Use this for initialization
    void Start ()
    {   
        UpdateText();
    }
    
    public void UpdateText()
    {
        Text text = GetComponent<Text>();
        if (text)
        {
            text.text = Localization.Localize(locText);
        }
    }
}
