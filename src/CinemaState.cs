/*
 * Rewarded-ad screen that grants gifts. ShowRewardedAd first checks that more gifts exist, then
 * asks Advertising to show an ad, and HandleShowResult sends a finished, skipped or failed result
 * to ShowReward, ShowRewardCanceled or ShowRewardError. ShowReward advances and saves the gift
 * progress, replaces the shown gift with a clone of the puzzle or level template, fills it with
 * the matching sprite, swaps the labels and plays a sound. currentDescription always points at the
 * one visible description label, so each Show method hides it before activating another.
 */
using UnityEngine;
using UnityEngine.UI;

public class CinemaState : BaseState {

	public AudioClip audioGotGift;

	private GameObject giftPuzzle;
	private GameObject giftLevel;

	private GameObject showedGift;

	private GameObject currentDescription;

	public override void BeginState()
	{
		base.BeginState();

		giftPuzzle = Utils.getChildGameObject(rootMenuInstance, "GiftPuzzle");
		giftLevel = Utils.getChildGameObject(rootMenuInstance, "GiftLevel");
		// The two gift templates stay hidden; each reward shows an active clone instead.
		giftPuzzle.SetActive(false);
		giftLevel.SetActive(false);

		// The placeholder GiftImage is the first gift replaced by ShowReward; after that, each
		// reward destroys the previous clone.
		showedGift = Utils.getChildGameObject(rootMenuInstance, "GiftImage");
		currentDescription = Utils.getChildGameObject(rootMenuInstance, "LabelDescription");
	}

	public override void ContinuedState()
	{
		base.ContinuedState();
	}

	public override void EndState()
	{		
		base.EndState();
	}

	public void onBack()
	{
		Game.Instance.popState();
	}

	public override void onKeyBack() {
		Game.Instance.popState();
	}

	public void ShowReward()
	{
		// The GiftManager lookups below run after the new progress is saved.
		Singleton<UserPref>.Instance.giftProgress++;
		Singleton<UserPref>.Instance.Save();

		if (showedGift) {
			Destroy(showedGift);
		}

		if (currentDescription) {
			currentDescription.SetActive(false);
		}
		Utils.getChildGameObject(rootMenuInstance, "LabelWatch", true).SetActive(false);
		Utils.getChildGameObject(rootMenuInstance, "LabelWatchAgain", true).SetActive(true);


		GiftManager.GiftType lastType = Singleton<GiftManager>.Instance.GetLastOpenedGiftType();
		if (lastType == GiftManager.GiftType.Puzzle) {
			showedGift = Instantiate(giftPuzzle, giftPuzzle.transform.position, giftPuzzle.transform.rotation) as GameObject;
			// The clone takes the template's parent and local scale, so it sits where the template
			// is laid out.
			showedGift.transform.parent = giftPuzzle.transform.parent;	
			showedGift.transform.localScale = giftPuzzle.transform.localScale;
			showedGift.SetActive(true);

			GameObject objImage = Utils.getChildGameObject(showedGift, "Image");
			Image image = objImage.GetComponent<Image>();			
			image.sprite = Singleton<GiftManager>.Instance.GetLastOpenedPuzzleSprite();

			currentDescription = Utils.getChildGameObject(rootMenuInstance, "LabelDescriptionGiftPuzzle", true);
			currentDescription.SetActive(true);

		} else {
			showedGift = Instantiate(giftLevel, giftLevel.transform.position, giftLevel.transform.rotation) as GameObject;
			showedGift.transform.parent = giftLevel.transform.parent;			
			showedGift.transform.localScale = giftLevel.transform.localScale;
			showedGift.SetActive(true);

			GameObject objImage = Utils.getChildGameObject(showedGift, "Image");
			Image image = objImage.GetComponent<Image>();			
			image.sprite = Singleton<GiftManager>.Instance.GetLastOpenedLevelSprite();			

			currentDescription = Utils.getChildGameObject(rootMenuInstance, "LabelDescriptionGiftLevel", true);
			currentDescription.SetActive(true);
		}

		Game.Instance.Play2dSound(audioGotGift, 1.0f);
	}

	public void ShowRewardCanceled()
	{		
		if (currentDescription) {
			currentDescription.SetActive(false);
		}
		currentDescription = Utils.getChildGameObject(rootMenuInstance, "LabelDescriptionCanceled", true);
		currentDescription.SetActive(true);
	}

	public void ShowRewardError()
	{		
		if (currentDescription) {
			currentDescription.SetActive(false);
		}
		currentDescription = Utils.getChildGameObject(rootMenuInstance, "LabelDescriptionError", true);
		currentDescription.SetActive(true);
	}

	public void ShowRewardedAd() {
		if (!Singleton<GiftManager>.Instance.MoreGiftAvailable()) {
			ShowRewardError();
			return;
		}
		// Music is stopped only when the ad is actually shown; if it is not, the error label
		// appears and the music keeps playing.
		bool adShown = Singleton<Advertising>.Instance.ShowRewaredAds(HandleShowResult);
		if (adShown) {
			MusicManager.Instance.StopMusic();
		} else {
			ShowRewardError();
		}
	}

	public void DebugResetProgress()
	{
		// Writes the raw value -1 and saves it right away.
		Singleton<UserPref>.Instance.giftProgress = -1;
		Singleton<UserPref>.Instance.Save();
	}

	private void HandleShowResult(Advertising.AdsShowResult result) {
		// Any result outside these three cases changes nothing on screen.
		switch (result) {
		case Advertising.AdsShowResult.Finished:
			DebugConsole.Log("The ad was successfully shown.");
			Game.Instance.LogEvent("ADS", "ShowReward");
			ShowReward();
			break;
		case Advertising.AdsShowResult.Skipped:
			DebugConsole.Log("The ad was skipped before reaching the end.");
			Game.Instance.LogEvent("ADS", "ShowRewardCanceled");
			ShowRewardCanceled();
			break;
		case Advertising.AdsShowResult.Failed:
			DebugConsole.Log("The ad failed to be shown.", "error");
			Game.Instance.LogEvent("ADS", "ShowRewardError");
			ShowRewardError();
			break;
		}
	}
}
