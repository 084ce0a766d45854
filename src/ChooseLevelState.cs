/*
 * Level selection screen. It locks or unlocks level buttons from the opened-level count or the
 * unlocked flag, restores the horizontal scroll position between visits, and keeps a toggle for
 * skipping the puzzle stage in step with a saved preference. Choosing an open level starts either
 * the puzzle or the logic state and stops the menu music. Choosing a locked level shakes the
 * parent button instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChooseLevelState : BaseMenuState {

	private const string disabledTransitionName = "Disabled";
	private const string togglePuzzleModeName = "TogglePuzzleMode";
	private const string disabledStateName = "Disabled";
	private const string enabledStateName = "Normal";
	private const string levelScrollRectName = "ScrollRect";
	private const string progressParentName = "ParentButtonShake";

	/// <summary>
	/// Hashed in OnEnable, which Unity calls when the component is enabled and so ahead of the
	/// BeginState calls that use it.
	/// </summary>
	private int disabledParameterId;

	private ScrollRect chooseLevelScroll;

	public float scrollPosition = 0;
	public Animator toggleAnimator;
	public override void BeginState()
	{
		base.BeginState();
		UpdateButtons();
		ActivateMainCamera(true);

		bool skipPuzzle = Singleton<UserPref>.Instance.skipPuzzle;

		GameObject buttonToggle = Utils.getChildGameObject(rootMenuInstance, togglePuzzleModeName);
		toggleAnimator = buttonToggle.GetComponent<Animator>();
		// Jumping straight to the matching state shows the toggle as it should be without playing
		// a transition; the bool then keeps later transitions consistent.
		toggleAnimator.Play(skipPuzzle ? disabledStateName : enabledStateName);
		toggleAnimator.SetBool(disabledParameterId, skipPuzzle); 

		GameObject chooseLevelScrollRect = Utils.getChildGameObject(rootMenuInstance, levelScrollRectName);
		chooseLevelScroll = chooseLevelScrollRect.GetComponent<ScrollRect>();

		// Only x is restored, so the vertical scroll is left as the prefab sets it.
		chooseLevelScroll.normalizedPosition = new Vector2(scrollPosition, chooseLevelScroll.normalizedPosition.y);
	}

	public override void ContinuedState()
	{
		base.ContinuedState();
		UpdateButtons();		
	}

	public override void EndState()
	{
		// Saved before base.EndState destroys the menu, so the next BeginState can reopen at the
		// same scroll offset.
		scrollPosition = chooseLevelScroll.normalizedPosition.x;
		base.EndState();
		ActivateMainCamera(false);
	}

	public void OnEnable()
	{
		disabledParameterId = Animator.StringToHash(disabledTransitionName);
	}

	public void OnChooseLevel(int curLevel)
	{		
		bool unlocked = Game.Instance.IsUnlocked();
		// Levels count from 1: with 3 opened levels, levels 1 to 3 are playable and level 4 is
		// not, unless everything is unlocked.
		bool levelAvailable = (curLevel <= Singleton<GiftManager>.Instance.GetOpenedLevelCount()) || unlocked;
		if (levelAvailable) {
			if (Singleton<UserPref>.Instance.skipPuzzle) {	
				Game.Instance.LogEvent("Game", "StartLevelSkipPuzzle", "level" + curLevel, curLevel);			
				LogicState logicState = Game.Instance.GetComponent("LogicState") as LogicState;
				logicState.setLevel(curLevel);
				Game.Instance.setState(logicState, "MainTransition");
			}
			else if (!Game.Instance.debugSkipPuzzle) {	
				Game.Instance.LogEvent("Game", "StartLevel", "level" + curLevel, curLevel);
				PuzzleState puzzleState = Game.Instance.GetComponent("PuzzleState") as PuzzleState;
				puzzleState.setLevel(curLevel);
				Game.Instance.setState(puzzleState, "MainTransition");
			}
			else {
				LogicState logicState = Game.Instance.GetComponent("LogicState") as LogicState;
				logicState.setLevel(curLevel);
				Game.Instance.setState(logicState);
			}
			if (MusicManager.Instance.IsMusicPlaying()) {
				MusicManager.Instance.StopMusic();
			}
		} else
		{			
			GameObject progressParent = Utils.getChildGameObject(rootMenuInstance, progressParentName);
			Animator progressAnim = progressParent.GetComponent<Animator>();	
			// Layer 0 at normalized time 0 restarts the shake even if it is already playing.
			progressAnim.Play("Shake", 0, 0);
		}
	}

	public void UpdateButtons ()
	{		
		GameObject levelContent = Utils.getChildGameObject(rootMenuInstance, "ChooseLevelContent");
		List<Transform> children = Utils.getChildrenInObject(levelContent, false);	

		int openedLevelCount = Singleton<GiftManager>.Instance.GetOpenedLevelCount();	
		bool unlocked = Game.Instance.IsUnlocked();

		for (int i = 0; i < children.Count; i++) {
			// Buttons are looked up by name rather than taken from children, so they must be named
			// Level1 to LevelN with no gaps, where N is the child count.
			GameObject levelButton = Utils.getChildGameObject(levelContent, string.Format("Level{0}", i+1));
			GameObject levelLockObject = Utils.getChildGameObject(levelButton, "Lock");				
			bool levelAvailable = unlocked || i < openedLevelCount;
			// The Lock child is optional; the gray tint below marks locked buttons either way.
			if (levelLockObject != null) {		
				levelLockObject.SetActive(!levelAvailable);			
			}
			Image background = levelButton.GetComponent<Image>();
			background.color = levelAvailable ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f);
		}
	}

	public void onBack(Object sender)
	{
	}

	public override void onKeyBack() {
	}

	public void TogglePuzzleMode()
	{
		// The preference is flipped, shown on the toggle, then saved so it survives a restart.
		Singleton<UserPref>.Instance.skipPuzzle = !Singleton<UserPref>.Instance.skipPuzzle;
		toggleAnimator.SetBool(disabledParameterId, Singleton<UserPref>.Instance.skipPuzzle);
		Singleton<UserPref>.Instance.Save();
	}
}
