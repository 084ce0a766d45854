/*
 * Runs a jigsaw round on top of the current level scene. BeginState strips particles, animators,
 * action scripts and audio from the level object, then attaches a random background and a random
 * unlocked puzzle. It builds one textured piece per puzzle item and hands each piece to a randomly
 * picked drag button; each piece samples the target camera's view through texture offset and
 * scale, with the item's sprite as a mask. FreezeCam later leaves only the background camera on,
 * and onUpdate recreates a lost render texture and freezes again. Each placed piece lowers
 * itemToPlace, and reaching zero moves to LogicState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine.Advertisements;

public class PuzzleState : BaseGameState
{
	public GameObject puzzlePieceTemplate;
	public GameObject[] itemOnPlaceParticle;

	public AudioClip[] audioTakeItem;
	public AudioClip[] audioPutItem;
	public AudioClip[] audioBackItem;
	public AudioClip audioPuzzleFinish;

	public float maxDistanceToItem = 0.02f;

	/// <summary>
	/// Number of pieces still unplaced: set to the item count in InitPuzzles and decremented once
	/// per OnItemInPlace call.
	/// </summary>
	private int itemToPlace;
	/// <summary>
	/// Buttons used this round, copied before InitPuzzles drains its local list while assigning
	/// pieces; OnItemInPlace sorts and walks this copy.
	/// </summary>
	private List<DragPuzzleItem> activePuzzleButtons;

	private Tween grabbedItemTween = new Tween();
	private Vector3 buttonImageScale = new Vector3(0.3f, 0.3f, 0.0f);

	private Camera targetCamera;
	private Camera puzzleBackCamera;
	private RenderTexture renderTexture;

	/// <summary>
	/// Pause and back both leave for level selection without finishing the puzzle.
	/// </summary>
	public void onPause(Object sender)
	{
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}
	
	public override void onKeyBack()
	{
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}

	public override void BeginState()
	{
		base.BeginState();
		Load();
		
		// Stripping runs before the background and puzzle are parented under curLevelObject, so
		// the objects attached afterwards keep their components.
		InitComponents();

		InitPuzzleBack();
		InitPuzzles();

		// The cameras are looked up only after InitPuzzles, and FreezeCam and onUpdate both depend
		// on these fields being set.
		targetCamera = Utils.getChildGameObject(curLevelObject, "TargetCamera", true).GetComponent<Camera>();
		puzzleBackCamera = Utils.getChildGameObject(curLevelObject, "PuzzleBackCamera", true).GetComponent<Camera>();
		renderTexture = targetCamera.targetTexture;

		grabbedItemTween.clear();

		Singleton<Advertising>.Instance.ShowAds();

		StartCoroutine(FreezeCam());
	}

	private void InitComponents()
	{
		// The true argument includes inactive children, so disabled parts of the level are
		// stripped as well.
		ParticleSystem[] particleSystems = curLevelObject.transform.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in particleSystems)
		{
			Object.Destroy(particleSystem);
		}

		Animator[] animators = curLevelObject.transform.GetComponentsInChildren<Animator>(true);
		foreach (Animator animator in animators)
		{
			Object.Destroy(animator);
		}

		ActionControllerBase[] actionControllerBases = curLevelObject.transform.GetComponentsInChildren<ActionControllerBase>(true);
		foreach (ActionControllerBase actionController in actionControllerBases)
		{
			Object.Destroy(actionController);
		}

		ActionBase[] actionBases = curLevelObject.transform.GetComponentsInChildren<ActionBase>(true);
		foreach (ActionBase action in actionBases)
		{
			Object.Destroy(action);
		}

		AudioSource[] audioSources = curLevelObject.transform.GetComponentsInChildren<AudioSource>(true);
		foreach (AudioSource audioSource in audioSources)
		{
			Object.Destroy(audioSource);
		}
	}

	void InitPuzzleBack()
	{
		GameObject puzzleBackTemplate = Utils.getChildGameObject(gameWorldObject, "PuzzleBack", true);
		// Hiding the template keeps the unchosen backgrounds invisible; only the moved child is
		// reactivated.
		puzzleBackTemplate.SetActive(false);
		List <Transform> puzzleBack = Utils.getChildrenInObject( puzzleBackTemplate, true );

		// The integer Random.Range excludes its upper bound, so with 3 backgrounds the index is 0,
		// 1 or 2.
		int puzzleBackIndex = Random.Range(0, puzzleBack.Count);
		Debug.Log("back index = " + puzzleBackIndex);
		
		Transform puzzleTrans = puzzleBack[puzzleBackIndex];
		puzzleTrans.parent = curLevelObject.transform;
		puzzleTrans.localPosition = Vector3.zero;
		puzzleTrans.gameObject.SetActive( true );
	}

	private void InitPuzzles()
	{
		GameObject targetCameraObj = Utils.getChildGameObject(curLevelObject, "TargetCamera", true);

		Camera targetCam = targetCameraObj.GetComponent<Camera>();
		// orthographicSize is half the view height, so this is the full height in world units; the
		// same value divides both x and y below, so the mapping treats the view as square.
		float camFov = targetCam.orthographicSize * 2.0f;
		// получаем доступные кнопки
		List<DragPuzzleItem> puzzleButtons = new List<DragPuzzleItem>(rootMenuInstance.transform.GetComponentsInChildren<DragPuzzleItem>(true));
		foreach (DragPuzzleItem button in puzzleButtons)
		{
			// Every button starts hidden; only those given a piece are reactivated below.
			button.gameObject.SetActive(false);
		}

		// получаем список доступных паззлов
		GameObject puzzlesLevelObj = Utils.getChildGameObject(gameWorldObject, "Puzzles", true);
		puzzlesLevelObj.SetActive(false);

		int openedPuzzles = Singleton<GiftManager>.Instance.GetOpenedPuzzleCount();

		int count = System.Math.Min(openedPuzzles, puzzlesLevelObj.transform.childCount);
		// Puzzle children are looked up by name "1", "2", and so on: 5 opened puzzles with 3
		// children gives count 3 and an index of 1 to 3.
		int randomPuzzleIndex = Random.Range(0, count) + 1;

		Debug.Log("puzzle index = " + randomPuzzleIndex + ", opened puzzles = " + Singleton<GiftManager>.Instance.GetOpenedPuzzleCount());
		Transform puzzleTrans = Utils.getChildGameObject(puzzlesLevelObj, randomPuzzleIndex.ToString(), true, false).transform;
		// A chosen puzzle without an Items child gets its content from the Resources prefab
		// puzzles/<name>, and the new instance replaces puzzleTrans.
		if (Utils.getChildGameObject(puzzleTrans.gameObject, "Items", true) == null)
		{
			string path = "puzzles/" + puzzleTrans.gameObject.name;
			Debug.Log("Loading from prefab puzzle - " + path);
			
			Object res = Resources.Load(path, typeof(GameObject));
			if (res == null) //если возникла ошибка при загрузке
			{
				Debug.LogError("Can't load resource");
			}
			
			GameObject puzzle = Instantiate(res) as GameObject;
			if (puzzle != null)
			{
				Debug.Log("Get prefab puzzle pack");
				puzzleTrans = puzzle.transform;
			}
		}
		puzzleTrans.parent = curLevelObject.transform;
		puzzleTrans.localPosition = Vector3.zero;
		puzzleTrans.gameObject.SetActive( true );
	
		GameObject puzzleItemsParent = Utils.getChildGameObject(puzzleTrans.gameObject, "Items", true);
		List<Transform> puzzleItems = Utils.getChildrenInObject(puzzleItemsParent, true);

		// количество нужных элементов
		itemToPlace = puzzleItems.Count;
		// ненужные кнопки убираем
		puzzleButtons.RemoveRange(puzzleItems.Count, puzzleButtons.Count - puzzleItems.Count);
		// заведем отдельный список для управления состоянием
		activePuzzleButtons = new List<DragPuzzleItem>(puzzleButtons);
		
		foreach (Transform item in puzzleItems)
		{
			GameObject puzzleLevelObj = item.gameObject;
			SpriteRenderer spriteRenderer = puzzleLevelObj.GetComponent<SpriteRenderer>();
			GameObject puzzleItem = Instantiate(puzzlePieceTemplate);
			puzzleItem.transform.parent = curLevelObject.transform;

			float imageWidth = spriteRenderer.sprite.rect.width;
			float imageHeight = spriteRenderer.sprite.rect.height;
			
			// Sprite pixel size over pixelsPerUnit times world scale gives world size: 200 px at
			// 100 ppu with scale 0.5 is 1 unit.
			float scaleX = imageWidth / spriteRenderer.sprite.pixelsPerUnit * puzzleLevelObj.transform.lossyScale.x;
			float scaleY = imageHeight / spriteRenderer.sprite.pixelsPerUnit * puzzleLevelObj.transform.lossyScale.y;

			puzzleItem.transform.localScale = new Vector3(scaleX, scaleY, 0);

			// (x1,y1) is the view's top-left corner and (x2,y2) the piece's top-left corner. With
			// the camera at (0,0), size 5 (camFov 10) and a 2x2 piece at (1,2), the offset is
			// (0.5,0.2) and the scale is (0.2,0.2).
			float x1 = targetCameraObj.transform.position.x - targetCam.orthographicSize;
			float y1 = targetCameraObj.transform.position.y + targetCam.orthographicSize;
			float x2 = puzzleLevelObj.transform.position.x - puzzleItem.transform.lossyScale.x / 2.0f;
			float y2 = puzzleLevelObj.transform.position.y + puzzleItem.transform.lossyScale.y / 2.0f;

			Renderer puzzleRenderer = puzzleItem.GetComponent<Renderer>();
			Material mat = puzzleRenderer.materials[0];

			Vector2 offset = new Vector2((x2 - x1)/ camFov, (y1 - y2) / camFov);

			mat.SetTextureOffset("_MainTex", offset);

			float texturePartX = puzzleItem.transform.lossyScale.x / camFov;
			float texturePartY = puzzleItem.transform.lossyScale.y / camFov;
			mat.SetTextureScale("_MainTex", new Vector2(texturePartX, texturePartY));

			Texture mask = spriteRenderer.sprite.texture;

			mat.SetTexture("_MaskTex", mask);

			// Set button
			int randomButtonId = Random.Range(0, puzzleButtons.Count);
			DragPuzzleItem puzzleButton = puzzleButtons[randomButtonId];
			puzzleButtons.RemoveAt(randomButtonId);

			Vector2 koef = new Vector2(1, 1);
			PuzzleItem puzzleItemComponent = puzzleLevelObj.GetComponent<PuzzleItem>();
			if (puzzleItemComponent != null)
			{
				koef = puzzleItemComponent.scaleKoef;
			}

			puzzleButton.gameObject.SetActive(true);
			// The button receives the item's world position as its target, then the original item
			// is hidden so only the draggable piece shows.
			puzzleButton.InitItem(puzzleItem, mainCamera, uiCamera, puzzleLevelObj.transform.position, koef);
			puzzleLevelObj.SetActive(false);
		}
	}

	public void setLevel(int level)
	{
		levelIndex = level;
	}

	public override void onUpdate()
	{
		grabbedItemTween.update(Time.deltaTime);

		// When the texture has been lost, the target camera is re-enabled to refill it and then
		// frozen again after the same delay.
		if (!renderTexture.IsCreated())
		{
			DebugConsole.Log(string.Format("Recreating render texture({0},{1},{2})", renderTexture.width, renderTexture.height, renderTexture.depth));
			targetCamera.gameObject.SetActive(true);
			renderTexture.Create();
			StartCoroutine(FreezeCam());
		}
	}

	public void OnItemTake(DragPuzzleItem puzzleItem)
	{
		if (audioTakeItem.Length > 0)
		{
			int index = Random.Range(0, audioTakeItem.Length);
			Game.Instance.Play2dSound(audioTakeItem[index], 1.0f);
		}
	}

	public void OnItemInPlace(DragPuzzleItem puzzleItem)
	{
		GameObject draggedItem = puzzleItem.GetDragged();

		if (itemOnPlaceParticle.Length > 0)
		{
			int index = Random.Range(0, itemOnPlaceParticle.Length);
			var damageParticlePosition = new Vector3(draggedItem.transform.position.x, draggedItem.transform.position.y, draggedItem.transform.position.z);
			Instantiate(itemOnPlaceParticle[index], damageParticlePosition, Quaternion.identity);
		}

		if (audioPutItem.Length > 0)
		{
			int index = Random.Range(0, audioPutItem.Length);
			Game.Instance.Play2dSound(audioPutItem[index], 1.0f);
		}

		// The <= check also covers further calls once the count has passed zero.
		itemToPlace--;
		if (itemToPlace <= 0)
		{
			StartCoroutine(FinishPuzzle());
		}

		DragPuzzleItem current = puzzleItem;
		// Sorting by id makes the loop index match ids. With ids 0 to 4 and id 2 placed, button 2
		// takes 3's item, 3 takes 4's, and 4 gets null.
		activePuzzleButtons.Sort(delegate(DragPuzzleItem p1, DragPuzzleItem p2) { return p1.id.CompareTo(p2.id); });
		for (int i = puzzleItem.id + 1; i < activePuzzleButtons.Count; i++)
		{
			DragPuzzleItem next = activePuzzleButtons[i];
			current.ChangeItem(next);
			current = next;
		}
		current.ChangeItem(null);
	}

	private IEnumerator FinishPuzzle()
	{
		// The one-second wait delays the finish sound and transition after the last piece lands.
		yield return StartCoroutine(StateWaitForSeconds(1.0f));
		Game.Instance.Play2dSound(audioPuzzleFinish, 1.0f);

		LogicState state = Game.Instance.GetComponent("LogicState") as LogicState;
		state.setLevel(levelIndex);
		Game.Instance.setState(state, "NextLevelTransition");
	}

	IEnumerator FreezeCam()
	{
		// The target camera renders into its texture for half a second before it and the main
		// camera are disabled.
		yield return new WaitForSeconds(0.5f);
		targetCamera.gameObject.SetActive(false);
		mainCamera.gameObject.SetActive(false);
		puzzleBackCamera.gameObject.SetActive(true);
	}
}
