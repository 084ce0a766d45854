/*
 * Base for game-play states that build a level world: Load clones the game template, shows only
 * the level picked by levelIndex, moves the Cameras group under that level and takes its
 * MainCamera, and EndState destroys the clone. Sounds played through it are parented to the
 * current level.
 */
using UnityEngine;

public class BaseGameState : BaseState
{
	public GameObject 			gameTemplate;

	protected GameObject		gameWorldObject;
	protected GameObject		curLevelObject;
	[HideInInspector]
	public Camera				mainCamera;
	protected int				levelCount;
	[HideInInspector]
	public int					levelIndex = 1;

	public override void BeginState()
	{
		base.BeginState();
	}

	protected void Load()
	{
		gameWorldObject = Instantiate(gameTemplate, Vector3.zero, Quaternion.identity) as GameObject;
		// The template is switched off once it has been cloned, and the clone is switched on, so
		// only the copy stays live.
		gameTemplate.SetActive(false);
		gameWorldObject.SetActive(true);

		GameObject levelsObject = Utils.getChildGameObject(gameWorldObject, "Levels", true);
		// One child of Levels is left out of the count: with five children, Level1 to Level4 are
		// switched off by name.
		levelCount = levelsObject.transform.childCount - 1;
		for(int i=0; i<levelCount; i++) 
		{
			string name = string.Format("Level{0}", i+1);
			GameObject levelobj = Utils.getChildGameObject(levelsObject, name, true);
			levelobj.SetActive(false);
		}

		string curLevelName = "Level"+levelIndex;
		curLevelObject = Utils.getChildGameObject(levelsObject, curLevelName, true);
		if (curLevelObject == null) 
		{
			Debug.Log("Loading from prefab level - " + curLevelName);
			curLevelObject = Instantiate(Resources.Load("Levels/" + curLevelName, typeof(GameObject))) as GameObject;
			curLevelObject.transform.parent = levelsObject.transform;
		}
		curLevelObject.SetActive(true);

		GameObject camerasObject = Utils.getChildGameObject(gameWorldObject, "Cameras", true);
		camerasObject.transform.parent = curLevelObject.transform;
		camerasObject.transform.localPosition = Vector3.zero;
		camerasObject.SetActive(true);

		// The search runs under the current level, so it reaches the Cameras group only because
		// that group was moved there above.
		GameObject mainCameraObject = Utils.getChildGameObject(curLevelObject, "MainCamera", true);
		mainCamera = mainCameraObject.GetComponent<Camera>();
	}

	public override void EndState()
	{
		base.EndState();
		Destroy(gameWorldObject);
	}

	public void Play2dSound(AudioClip clip, float volume=1)
	{
		if( !curLevelObject )	return;
		GameObject obj = Game.Instance.Play2dSound(clip, volume);
		if( obj == null ) return;
		obj.transform.parent = curLevelObject.transform;
	}


}
