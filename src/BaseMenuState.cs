/*
 * Base for menu screens. On begin it starts the music if it is silent, finds the parent and
 * more-apps buttons in the menu instance, and shows the main background. Each start handler plays
 * a progress animation and starts a coroutine that acts after two seconds of time in which this
 * state is current; the matching finish handler resets the animation and cancels the coroutine if
 * it has not acted yet. BeginState must run before any handler, because it fills the animator and
 * audio fields.
 */
using UnityEngine;
using System.Collections;

public class BaseMenuState : BaseState {

	private Animator progressAnim;
	private Animator moreAppsAnim;
	private AudioSource progressAudioSource;

	private string progressStateEmpty = "ParentsProgressEmpty";
	private string progressState = "ParentsProgress";

	private string moreAppsProgressStateEmpty = "MoreAppsProgressEmpty";
	private string moreAppsProgressState = "MoreAppsProgress";

	/// <summary>
	/// Calls base first, since base.BeginState creates rootMenuInstance, which the button lookups
	/// below search.
	/// </summary>
	public override void BeginState()
	{
		base.BeginState();
		if (!MusicManager.Instance.IsMusicPlaying()) {
			MusicManager.Instance.PlayMusic();
		}

		GameObject parentButton = Utils.getChildGameObject(rootMenuInstance, "ParentButton");
		progressAnim = parentButton.GetComponent<Animator>();	
		progressAudioSource = parentButton.GetComponent<AudioSource>();

		GameObject moreAppsButton = Utils.getChildGameObject(rootMenuInstance, "MoreAppsButton");
		moreAppsAnim = moreAppsButton.GetComponent<Animator>();	


		ActivateMainCamera(true);
	}
	public void OnParentsStart()
	{
		progressAnim.Play(progressState);
		progressAudioSource.Play();
		// Stopping by name before starting means a repeated start restarts the two-second
		// countdown instead of running a second copy; the string forms must be paired, because
		// StopCoroutine(string) only stops coroutines started by name.
		StopCoroutine("ShowParentsWindow");
		StartCoroutine("ShowParentsWindow");
	}

	public void OnParentsFinish()
	{
		HideProgress();	
		// Ends the countdown; if the coroutine has already finished, this stop does nothing.
		StopCoroutine("ShowParentsWindow");
	}

	public void OnMoreAppsStart()
	{
		moreAppsAnim.Play(moreAppsProgressState);
		StopCoroutine("ShowMoreApps");
		StartCoroutine("ShowMoreApps");		
	}

	public void OnMoreAppsFinish()
	{		
		HideMoreAppsProgress();	
		StopCoroutine("ShowMoreApps");
	}

	public void ChangeLanguage()
	{
		Game.Instance.pushState("ChooseLanguageState");
	}

	protected void HideProgress()
	{
		progressAnim.Play(progressStateEmpty);
		progressAudioSource.Stop();
	}

	protected void HideMoreAppsProgress()
	{
		moreAppsAnim.Play(moreAppsProgressStateEmpty);
	}

	private IEnumerator ShowParentsWindow()
	{
		// StateWaitForSeconds counts time only while this state is current, so a state pushed on
		// top pauses the countdown.
		yield return StartCoroutine(StateWaitForSeconds(2.0f));
		// Resets the progress display before pushing, so it is empty when this state is shown
		// again.
		HideProgress();
		Game.Instance.pushState("ParentsState");
	}

	private IEnumerator ShowMoreApps()
	{
		yield return StartCoroutine(StateWaitForSeconds(2.0f));
		Game.Instance.LogEvent("Marketing", "Show MoreApps");
		HideMoreAppsProgress();
		Application.OpenURL("market://details?id=com.galnovex.magicpuzzle");
	}

	protected void ActivateMainCamera(bool active)
	{
		GameObject mainCamera = GameObject.Find("Main Camera");

		GameObject background = Utils.getChildGameObject(mainCamera, "MainBackground", true);
		background.SetActive(active);
	}

}
