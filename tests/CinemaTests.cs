/*
 * Tests the cinema screen's rewarded ads and the interstitials shown when puzzles start. Each test
 * drives a fresh GameRun with text commands, then reads the scene, PlayerPrefs, UserPref and the
 * console log that GameRun captures. OpenCinema waits out the opening, sets the gift progress and
 * pushes CinemaState. Advertisement.nextResult decides how the next ad ends, and the GameRun
 * constructor resets it to Finished for every test. Ad counts come from the lines the ad services
 * write to the log.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class CinemaTests
{
	/// <summary>
	/// giftProgress is set on UserPref.Instance after the opening wait and before CinemaState is
	/// pushed. The tests pass 0, 5 or 8.
	/// </summary>
	private static GameRun OpenCinema(int giftProgress)
	{
		GameRun run = new GameRun();
		run.Do("wait 4");
		UserPref.Instance.giftProgress = giftProgress;
		run.Do("click Game.pushState CinemaState");
		Assert.IsType<CinemaState>(run.State);
		return run;
	}

	/// <summary>
	/// True only when the object is found and is active itself, so a missing object and an inactive
	/// one both give false.
	/// </summary>
	private static bool Shown(string label)
	{
		GameObject obj = GameObject.Find(label);
		return obj != null && obj.activeSelf;
	}

	/// <summary>
	/// Regex.Escape makes the text match literally, so dots or brackets in a log line are not read
	/// as patterns.
	/// </summary>
	private static int Count(GameRun run, string text)
	{
		return Regex.Matches(run.Log.ToString(), Regex.Escape(text)).Count;
	}

	[Fact]
	public void AFinishedAdOpensTheNextPuzzleAndKeepsTheProgress()
	{
		using (GameRun run = OpenCinema(0))
		{
			// From progress 0, one finished ad stores progress 1 in PlayerPrefs and reveals the
			// Puzzle6 sprite with the watch-again label.
			run.Do("click CinemaState.ShowRewardedAd");
			Assert.Equal(1, PlayerPrefs.GetInt("progress", 0));
			Image image = Utils.getChildGameObject(GameObject.Find("GiftPuzzle(Clone)"), "Image").GetComponent<Image>();
			Assert.Equal("Puzzle6", image.sprite.name);
			Assert.Equal("A new puzzle!", GameObject.Find("LabelDescriptionGiftPuzzle").GetComponent<Text>().text);
			Assert.True(Shown("LabelWatchAgain"));
			Assert.False(Shown("LabelWatch"));
		}
	}

	[Fact]
	public void TheSeventhGiftOpensLevelFive()
	{
		using (GameRun run = OpenCinema(5))
		{
			// From progress 5 the finished ad gives level 5. After going back to the level choice,
			// level 5 is unlocked and level 6 still locked.
			run.Do("click CinemaState.ShowRewardedAd");
			Image image = Utils.getChildGameObject(GameObject.Find("GiftLevel(Clone)"), "Image").GetComponent<Image>();
			Assert.Equal("Level5", image.sprite.name);
			Assert.True(Shown("LabelDescriptionGiftLevel"));
			run.Do("back");
			Assert.IsType<ChooseLevelState>(run.State);
			Assert.False(GameRun.Locked(5));
			Assert.True(GameRun.Locked(6));
		}
	}

	[Fact]
	public void RewardedAdsTakeTurnsAndAFailedOrSkippedOneShowsItsLabel()
	{
		using (GameRun run = OpenCinema(0))
		{
			// The first request goes to Unity Ads and shows the error label. After a 2.1 s wait
			// the next goes to Heyzap and shows the canceled label; the third shows the error
			// again. giftProgress stays 0 because no ad finished.
			Advertisement.nextResult = ShowResult.Failed;
			run.Do("click CinemaState.ShowRewardedAd", "wait 2.1");
			Assert.True(Shown("LabelDescriptionError"));
			Assert.Equal(1, Count(run, "Ads: Unity Ads shows rewardedVideoZone"));
			run.Do("click CinemaState.ShowRewardedAd", "wait 2.1");
			Assert.Equal(1, Count(run, "Ads: Heyzap shows an incentivized ad"));
			Assert.True(Shown("LabelDescriptionCanceled"));
			Assert.False(Shown("LabelDescriptionError"));
			run.Do("click CinemaState.ShowRewardedAd");
			Assert.True(Shown("LabelDescriptionError"));
			Assert.Equal(0, UserPref.Instance.giftProgress);
		}
	}

	[Fact]
	public void ASecondRequestWithinTwoSecondsAndNoGiftLeftShowNoAd()
	{
		using (GameRun run = OpenCinema(8))
		{
			// Two clicks with no wait between them: only the first shows an ad and raises progress
			// from 8 to 9. After 2.1 s, at progress 9, no ad of either service is shown and the
			// error label appears.
			run.Do("click CinemaState.ShowRewardedAd", "click CinemaState.ShowRewardedAd");
			Assert.Equal(9, UserPref.Instance.giftProgress);
			Assert.Equal(1, Count(run, "Ads: Unity Ads shows rewardedVideoZone"));
			run.Do("wait 2.1", "click CinemaState.ShowRewardedAd");
			Assert.True(Shown("LabelDescriptionError"));
			Assert.Equal(0, Count(run, "Ads: Heyzap"));
		}
	}

	[Fact]
	public void AnInterstitialShowsOnEveryFourthPuzzleStartUntilTheGameIsBought()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4");
			// Four rounds of starting level 1 and backing out log one startLevelZone interstitial.
			for (int i = 0; i < 4; i++)
			{
				run.Do("click ChooseLevelState.OnChooseLevel 1", "wait 2", "back", "wait 2");
			}
			Assert.Equal(1, Count(run, "Ads: Unity Ads shows startLevelZone"));
			// Giving the product counts as the game being bought. The next four rounds add no
			// interstitial and no Heyzap video.
			Soomla.Store.StoreInventory.GiveItem(Soomla.Store.StoreAssets.PRODUCT_ID, 1);
			for (int i = 0; i < 4; i++)
			{
				run.Do("click ChooseLevelState.OnChooseLevel 1", "wait 2", "back", "wait 2");
			}
			Assert.Equal(1, Count(run, "Ads: Unity Ads shows startLevelZone"));
			Assert.Equal(0, Count(run, "Ads: Heyzap shows a video ad"));
		}
	}
}
