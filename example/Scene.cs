/*
 * Builds the scene in code. Root makes each top-level object inactive and records it in roots, and
 * Make places children at local positions under a parent. Build creates roots in the order UI,
 * Prefabs, GameWorld, Music, Main Camera and Logic, then adds components and fills their public
 * fields. The final loop activates the roots in that order. Because Unity wakes components on
 * inactive objects only when they become active, every field is set before any script's Awake
 * runs. BlankSprite and BlankClip supply named, empty assets wherever a script needs a sprite or a
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part of loading the game's scene: builds in code the objects that the scripts
/// find by name or are handed in public fields, with blank placeholder art, then wakes them all
/// with "Logic" last, as a scene load does.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Level objects are made both under ChooseLevelContent and under GameWorld/Levels, named
	/// Level1 to Level6.
	/// </summary>
	public const int LevelCount = 6;
	/// <summary>
	/// Puzzles are named "1" to "13" under GameWorld/Puzzles.
	/// </summary>
	public const int PuzzleCount = 13;
	public const int PieceCount = 4;

	/// <summary>
	/// Roots in creation order, which is also the order they wake in.
	/// </summary>
	private static List<GameObject> roots = new List<GameObject>();

	public static void Build()
	{
		// Clearing first means the activation loop touches only the roots made by this call.
		roots.Clear();
		GameObject ui = Root("UI");
		Make("EventSystem", ui);
		GameObject logoWindow = Make("LogoWindow", ui);
		Make("Logo", logoWindow).AddComponent<Image>().sprite = BlankSprite("Logo");
		GameObject chooseLevelWindow = BuildChooseLevelWindow(ui);
		GameObject chooseLanguageWindow = Make("ChooseLanguageWindow", ui);
		Label(chooseLanguageWindow, "LabelTitle", "choose_language");
		GameObject parentsWindow = Make("ParentsWindow", ui);
		Label(parentsWindow, "LabelTitle", "parents");
		Label(Make("BuyButton", parentsWindow), "LabelBuy", "buy");
		GameObject cinemaWindow = BuildCinemaWindow(ui);
		GameObject puzzleWindow = BuildPuzzleWindow(ui);

		GameObject prefabs = Root("Prefabs");
		GameObject puzzlePiece = Make("PuzzlePiece", prefabs);
		puzzlePiece.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/MaskShader"));
		puzzlePiece.AddComponent<RendererLayer>();
		GameObject popParticle = Make("Pop", prefabs);
		popParticle.AddComponent<ParticleSystem>();
		popParticle.AddComponent<ParticleSystemRenderer>();

		// Built after the Pop prefab because each level's balloon is handed that particle.
		GameObject gameWorld = BuildGameWorld(popParticle);

		GameObject music = Root("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicManager>().tracks = new List<AudioClip> { BlankClip("Track1", 60), BlankClip("Track2", 60), BlankClip("Track3", 60) };
		// A root named "Main Camera" with a camera; Player falls back to it by name when no level
		// camera is set.
		Make("MainBackground", Root("Main Camera").AddComponent<Camera>().gameObject).AddComponent<SpriteRenderer>().sprite = BlankSprite("MainBackground");

		// Made last, so it is last in roots and its scripts wake after every object they look up.
		GameObject logic = Root("Logic");
		Game game = logic.AddComponent<Game>();
		game.googleAnalytics = logic.AddComponent<GoogleAnalyticsV3>();
		game.debugConsole = true;
		// The state stack starts empty before Game wakes.
		game.stateStack = new List<BaseState>();
		// The transitions are named children; states ask for them by name, such as
		// "MainTransition".
		GameObject transition = Make("Transition", logic);
		Transition(transition, "MainTransition");
		Transition(transition, "NextLevelTransition");
		Make("Winscreen", logic).AddComponent<SpriteRenderer>().sprite = BlankSprite("Winscreen");
		GameObject hand = Make("Hand", logic);
		hand.AddComponent<SpriteRenderer>().sprite = BlankSprite("Hand");
		hand.AddComponent<Animator>();
		hand.AddComponent<TweenObject>();
		// Starts hidden; LogicState's hint shows it.
		hand.SetActive(false);

		logic.AddComponent<LogoState>().rootMenu = logoWindow;
		logic.AddComponent<ChooseLevelState>().rootMenu = chooseLevelWindow;
		logic.AddComponent<ChooseLanguageState>().rootMenu = chooseLanguageWindow;
		logic.AddComponent<ParentsState>().rootMenu = parentsWindow;
		CinemaState cinemaState = logic.AddComponent<CinemaState>();
		cinemaState.rootMenu = cinemaWindow;
		cinemaState.audioGotGift = BlankClip("GotGift", 1);
		PuzzleState puzzleState = logic.AddComponent<PuzzleState>();
		puzzleState.rootMenu = puzzleWindow;
		puzzleState.gameTemplate = gameWorld;
		puzzleState.puzzlePieceTemplate = puzzlePiece;
		puzzleState.itemOnPlaceParticle = new GameObject[] { popParticle };
		puzzleState.audioTakeItem = new AudioClip[] { BlankClip("TakeItem", 0.5f) };
		puzzleState.audioPutItem = new AudioClip[] { BlankClip("PutItem", 0.5f) };
		puzzleState.audioBackItem = new AudioClip[] { BlankClip("BackItem", 0.5f) };
		puzzleState.audioPuzzleFinish = BlankClip("PuzzleFinish", 1);
		// How close a piece must come to count, in world units.
		puzzleState.maxDistanceToItem = 0.3f;
		LogicState logicState = logic.AddComponent<LogicState>();
		logicState.gameTemplate = gameWorld;
		logicState.hand = hand;

		// Activation follows the order of roots, so Logic comes after UI, GameWorld and the
		// cameras.
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
	}

	private static GameObject BuildChooseLevelWindow(GameObject ui)
	{
		GameObject window = Make("ChooseLevelWindow", ui);
		GameObject canvas = Make("Canvas", window);
		Label(canvas, "LabelTitle", "choose_level", 0, 4);
		GameObject scrollRectObject = Make("ScrollRect", Make("ScrollView", canvas));
		GameObject content = Make("ChooseLevelContent", scrollRectObject);
		ScrollRect scrollRect = scrollRectObject.AddComponent<ScrollRect>();
		scrollRect.content = content.AddComponent<RectTransform>();
		scrollRectObject.AddComponent<ScrollRectSnap>();
		for (int i = 1; i <= LevelCount; i++)
		{
			// x = -5 + 2(i - 1) spaces the levels 2 units apart, from Level1 at -5 to Level6 at 5.
			GameObject level = Make("Level" + i, content, -5 + 2 * (i - 1), 0);
			level.AddComponent<Image>().sprite = BlankSprite("Level" + i);
			Make("Lock", level).AddComponent<Image>().sprite = BlankSprite("Lock");
		}
		// The bottom row sits at y = -4, from x = -5 to 5: ParentButton, LanguageButton,
		// TogglePuzzleMode, CinemaButton, MoreAppsButton.
		GameObject parentButton = Make("ParentButton", canvas, -5, -4);
		parentButton.AddComponent<Animator>();
		parentButton.AddComponent<AudioSource>().clip = BlankClip("ParentsProgress", 2);
		Make("ParentButtonShake", parentButton).AddComponent<Animator>();
		Make("MoreAppsButton", canvas, 5, -4).AddComponent<Animator>();
		Make("TogglePuzzleMode", canvas, 0, -4).AddComponent<Animator>();
		Make("CinemaButton", canvas, 3, -4).AddComponent<Image>().sprite = BlankSprite("Cinema");
		GameObject languageButton = Make("LanguageButton", canvas, -3, -4);
		languageButton.AddComponent<Image>();
		LanguageImage languageImage = languageButton.AddComponent<LanguageImage>();
		// The length of the sprites array comes from LanguageImage, and each index is named by
		// casting it to Localization.Languages.
		for (int i = 0; i < languageImage.sprites.Length; i++)
		{
			languageImage.sprites[i] = BlankSprite(((Localization.Languages)i).ToString());
		}
		return window;
	}

	private static GameObject BuildCinemaWindow(GameObject ui)
	{
		GameObject window = Make("CinemaWindow", ui);
		// The gift images are stacked at the same spot, (0, 1).
		Make("Image", Make("GiftPuzzle", window, 0, 1)).AddComponent<Image>();
		Make("Image", Make("GiftLevel", window, 0, 1)).AddComponent<Image>();
		Make("GiftImage", window, 0, 1).AddComponent<Image>().sprite = BlankSprite("Gift");
		Label(window, "LabelDescription", "cinema_description", 0, -1);
		Label(window, "LabelWatch", "cinema_watch", 0, -3);
		// The other labels start hidden; the description variants share (0, -1) and the watch
		// labels share (0, -3).
		Label(window, "LabelWatchAgain", "cinema_watch_again", 0, -3).SetActive(false);
		Label(window, "LabelDescriptionGiftPuzzle", "gift_puzzle", 0, -1).SetActive(false);
		Label(window, "LabelDescriptionGiftLevel", "gift_level", 0, -1).SetActive(false);
		Label(window, "LabelDescriptionCanceled", "gift_canceled", 0, -1).SetActive(false);
		Label(window, "LabelDescriptionError", "gift_error", 0, -1).SetActive(false);
		return window;
	}

	private static GameObject BuildPuzzleWindow(GameObject ui)
	{
		GameObject window = Make("PuzzleWindow", ui);
		Make("Camera", window).AddComponent<Camera>();
		// Six slots in a column at x = 5, y = 3 - 1.2i: 3, 1.8, 0.6, -0.6, -1.8, -3, each with the
		// matching id.
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Make("Slot" + i, window, 5, 3 - 1.2f * i);
			slot.AddComponent<RectTransform>();
			slot.AddComponent<Image>();
			slot.AddComponent<DragPuzzleItem>().id = i;
		}
		return window;
	}

	private static GameObject BuildGameWorld(GameObject popParticle)
	{
		GameObject world = Root("GameWorld");
		GameObject levels = Make("Levels", world);
		Make("Background", levels).AddComponent<SpriteRenderer>().sprite = BlankSprite("Background");
		for (int i = 1; i <= LevelCount; i++)
		{
			BuildLevel(Make("Level" + i, levels), popParticle);
		}
		GameObject puzzles = Make("Puzzles", world);
		for (int i = 1; i <= PuzzleCount; i++)
		{
			GameObject puzzle = Make(i.ToString(), puzzles);
			GameObject items = Make("Items", puzzle);
			for (int p = 0; p < PieceCount; p++)
			{
				// A 2x2 grid: piece 1 at (-1, 1), 2 at (1, 1), 3 at (-1, -1), 4 at (1, -1). At 100
				// pixels per unit a 200-pixel sprite is 2 units wide, so the four tile a 4x4
				// square.
				Make("Piece" + (p + 1), items, p % 2 == 0 ? -1 : 1, p < 2 ? 1 : -1).AddComponent<SpriteRenderer>().sprite = BlankSprite("Piece", 200, 200);
			}
			Make("back", puzzle).AddComponent<SpriteRenderer>().sprite = BlankSprite("Puzzle" + i);
		}
		GameObject puzzleBack = Make("PuzzleBack", world);
		Make("Back1", puzzleBack).AddComponent<SpriteRenderer>().sprite = BlankSprite("Back1");
		Make("Back2", puzzleBack).AddComponent<SpriteRenderer>().sprite = BlankSprite("Back2");
		GameObject cameras = Make("Cameras", world);
		GameObject mainCamera = Make("MainCamera", cameras);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<InputManager>();
		// 512x512 with a 24-bit depth buffer, created before the camera gets it as its target.
		RenderTexture renderTexture = new RenderTexture(512, 512, 24);
		renderTexture.Create();
		Make("TargetCamera", cameras).AddComponent<Camera>().targetTexture = renderTexture;
		// This camera starts inactive.
		Make("PuzzleBackCamera", cameras).AddComponent<Camera>().gameObject.SetActive(false);
		return world;
	}

	/// <summary>
	/// One playable set: a tap (stage 0), a drag to a target (stage 1) and a controller that waits
	/// for both (stage 2), beside a balloon, a flapper and a cloud on a circle.
	/// </summary>
	private static void BuildLevel(GameObject level, GameObject popParticle)
	{
		// Looping ambience that the waiter's ActionStopSound stops once both earlier stages are
		// done.
		GameObject ambience = Make("Ambience", level);
		AudioSource ambienceSource = ambience.AddComponent<AudioSource>();
		ambienceSource.clip = BlankClip("Ambience", 10);
		ambienceSource.loop = true;

		GameObject tapper = Make("Tapper", level, -4, 2);
		Sprite(tapper, "Tapper", 1);
		tapper.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		ActionPlayAnim playAnim = tapper.AddComponent<ActionPlayAnim>();
		playAnim.animator = tapper.AddComponent<Animator>();
		playAnim.stateName = "Jump";
		playAnim.lengthTime = 1;
		GameObject sparks = Make("Sparks", tapper);
		sparks.AddComponent<ParticleSystemRenderer>();
		tapper.AddComponent<ActionActivateParticle>().target = sparks.AddComponent<ParticleSystem>();
		ActionClickController tap = tapper.AddComponent<ActionClickController>();
		// The hint picks the lowest stageOrder among the stages left, so the tap is hinted first.
		tap.stageOrder = 0;

		GameObject target = Make("Target", level, 4, -2);
		SpriteRenderer targetSprite = Sprite(target, "Target", 2);
		// The target is put on the "Foreground" sorting layer.
		targetSprite.sortingLayerName = "Foreground";
		GameObject star = Make("Star", target);
		Sprite(star, "Star", 3);
		star.SetActive(false);
		GameObject item = Make("Item", level, -4, -2);
		SpriteRenderer itemSprite = Sprite(item, "Item", 1);
		item.AddComponent<BoxCollider2D>();
		ActionDragController drag = item.AddComponent<ActionDragController>();
		drag.stageOrder = 1;
		drag.dragged = item.transform;
		// The item is dragged from (-4, -2) to the target at (4, -2).
		drag.target = target.transform;
		drag.audioTakeItem = BlankClip("TakeItem", 0.5f);
		item.AddComponent<ActionActivateObject>().target = star;
		ActionChangeRenderLayer changeLayer = item.AddComponent<ActionChangeRenderLayer>();
		changeLayer.dstSprite = itemSprite;
		changeLayer.srcLayer = targetSprite;
		ActionAttachObject attach = item.AddComponent<ActionAttachObject>();
		attach.attachedObject = item;
		attach.parentObject = target;

		GameObject bird = Make("Bird", level, 2, 3);
		Sprite(bird, "Bird", 1);
		bird.SetActive(false);
		GameObject waiter = Make("Waiter", level);
		ActionWaitOtherController wait = waiter.AddComponent<ActionWaitOtherController>();
		wait.stageOrder = 2;
		// Stage 2 waits on both earlier controllers.
		wait.controllers = new ActionControllerBase[] { tap, drag };
		waiter.AddComponent<ActionCloneObject>().target = bird;
		waiter.AddComponent<ActionStopSound>().audioSource = ambienceSource;

		GameObject balloon = Make("Balloon", level, 0, -4);
		Sprite(balloon, "Balloon", 1);
		balloon.AddComponent<BoxCollider2D>();
		balloon.AddComponent<Animator>();
		Baloon baloon = balloon.AddComponent<Baloon>();
		baloon.animPlay = "Pop";
		baloon.destroySound = BlankClip("Pop", 0.5f);
		baloon.destroyParticle = popParticle;

		GameObject flapperObject = Make("Flapper", level, 5, 3);
		Sprite(flapperObject, "Flapper", 1);
		flapperObject.AddComponent<BoxCollider2D>();
		GameObject flap = Make("Flap", flapperObject);
		flap.AddComponent<ParticleSystem>();
		flap.AddComponent<ParticleSystemRenderer>();
		flap.AddComponent<SelfDestroy>();
		flap.SetActive(false);
		Flapper flapper = flapperObject.AddComponent<Flapper>();
		flapper.particleObject = flap;
		flapper.fireSound = BlankClip("Flap", 0.5f);

		GameObject cloud = Make("Cloud", level, 0, 3);
		// Order 0 draws the cloud behind the order-1 sprites.
		Sprite(cloud, "Cloud", 0);
		TweenObject cloudTween = cloud.AddComponent<TweenObject>();
		cloudTween.tweenEnable = true;
		cloudTween.tweenType = TweenObject.ETweenType.Circle;
		// The circle is an ellipse 2 units wide and 0.5 units high each way from its center.
		cloudTween.tweenRadiusH = 2;
		cloudTween.tweenRadiusV = 0.5f;
	}

	private static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		// Made inactive so components added during Build do not wake until the final loop.
		root.SetActive(false);
		roots.Add(root);
		return root;
	}

	private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject obj = new GameObject(name);
		// The parent is set first so the position below is local to it, and children of an
		// inactive root are inactive in the hierarchy.
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	/// <summary>
	/// By default a label sits at the top, y = 3.
	/// </summary>
	private static GameObject Label(GameObject parent, string name, string key, float x = 0, float y = 3)
	{
		GameObject label = Make(name, parent, x, y);
		label.AddComponent<Text>();
		label.AddComponent<LocalizedText>().locText = key;
		return label;
	}

	private static void Transition(GameObject parent, string name)
	{
		GameObject obj = Make(name, parent);
		obj.AddComponent<Transition>().transitionTime = 1;
		// The transition time and the self-destroy time are both 1 second.
		obj.AddComponent<SelfDestroy>().timeToDestroy = 1;
	}

	private static SpriteRenderer Sprite(GameObject obj, string name, int order)
	{
		SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
		renderer.sprite = BlankSprite(name);
		renderer.sortingOrder = order;
		return renderer;
	}

	private static Sprite BlankSprite(string name, int width = 100, int height = 100)
	{
		// 100 pixels per unit makes the default 100x100 sprite one world unit square, pivoted at
		// its center.
		Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100);
		sprite.name = name;
		return sprite;
	}

	private static AudioClip BlankClip(string name, float seconds)
	{
		// Mono at 8000 samples per second, so 0.5 s is 4000 samples and 60 s is 480000.
		AudioClip clip = AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
		clip.name = name;
		return clip;
	}
}
