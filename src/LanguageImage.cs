/*
 * Shows the sprite for the current language index, reassigned every frame so it follows language
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageImage : MonoBehaviour 
{
	public Sprite[] sprites = new Sprite[(int)Localization.Languages.Count];
	void Start () 
	{
		UpdateImage();
	}

	void Update ()
	{
		UpdateImage();
	}

	void UpdateImage()
	{
		Image image = GetComponent<Image>();
		if( image != null && Singleton<UserPref>.Instance.curLang >= 0 )
		{	
			image.sprite = sprites[Singleton<UserPref>.Instance.curLang];
		}
	}

}
