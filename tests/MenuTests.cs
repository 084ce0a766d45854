/*
 * Drives the menu through GameRun command scripts and checks which state each menu action leads
 * to. Each test opens a GameRun in a using block so it is disposed at the end, and waits 4 seconds
 * to get past the logo. It then issues click, wait and back commands and reads run.State, run.Log
 * and scene objects found by name. Purchases are simulated by giving the unlock item and raising
 * OnItemPurchased directly.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void AnOpenLevelStartsItsPuzzleAndALockedOneShakesTheParentButton()
	{
		using (GameRun run = new GameRun())
		{
			// Level 5 is locked at start, since every level above 4 is, so choosing it keeps the
			// level choice and plays Shake on the parent button; level 2 is open and starts its
			// puzzle.
			run.Do("wait 4", "click ChooseLevelState.OnChooseLevel 5", "wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
			Assert.Equal("Shake", GameObject.Find("ParentButtonShake").GetComponent<Animator>().currentState);
			run.Do("click ChooseLevelState.OnChooseLevel 2", "wait 2");
			PuzzleState puzzle = Assert.IsType<PuzzleState>(run.State);
			Assert.Equal(2, puzzle.levelIndex);
			Assert.Contains("Game/StartLevel/level2/2", run.Log.ToString());
		}
	}

	[Fact]
	public void ThePuzzleModeToggleSurvivesARestartAndSkipsThePuzzle()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4", "click ChooseLevelState.TogglePuzzleMode");
			Assert.True(run.Get<ChooseLevelState>().toggleAnimator.GetBool("Disabled"));
		}
		// A new run built with false must still see the toggle set in the first run, so level 3
		// skips the puzzle and lands in LogicState.
		using (GameRun run = new GameRun(false))
		{
			run.Do("wait 4", "click ChooseLevelState.OnChooseLevel 3", "wait 2");
			LogicState logic = Assert.IsType<LogicState>(run.State);
			Assert.Equal(3, logic.levelIndex);
		}
	}

	[Fact]
	public void HoldButtonsOpenTheParentsAreaAndTheStoreOnlyAfterTwoSeconds()
	{
		using (GameRun run = new GameRun())
		{
			// A 1 second hold released early must do nothing; the later 2.2 second holds, with no
			// release, must open the store link and then the parents area.
			run.Do("wait 4", "click ChooseLevelState.OnParentsStart", "wait 1", "click ChooseLevelState.OnParentsFinish", "wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
			run.Do("click ChooseLevelState.OnMoreAppsStart", "wait 1", "click ChooseLevelState.OnMoreAppsFinish", "wait 2");
			Assert.DoesNotContain("Application.OpenURL", run.Log.ToString());
			run.Do("click ChooseLevelState.OnMoreAppsStart", "wait 2.2");
			Assert.Contains("Application.OpenURL: market://details?id=", run.Log.ToString());
			run.Do("click ChooseLevelState.OnParentsStart", "wait 2.2");
			Assert.IsType<ParentsState>(run.State);
			run.Do("back");
			Assert.IsType<ChooseLevelState>(run.State);
		}
	}

	[Fact]
	public void ThePurchaseIsCancelledByTheStoreAndAReportedOneOpensEveryLevel()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4", "click ChooseLevelState.OnParentsStart", "wait 2.2", "click Game.buyGood unlock_all");
			Assert.Contains("onMarketPurchaseCancelled  item - 'unlock_all'", run.Log.ToString());
			GameObject buyButton = GameObject.Find("BuyButton");
			Assert.True(buyButton.activeSelf);

			// The store cancelled the real purchase, so the product is granted and the purchase
			// event raised by hand; the buy button must hide at once.
			StoreInventory.GiveItem(StoreAssets.PRODUCT_ID, 1);
			StoreEvents.OnItemPurchased(StoreAssets.GOOD_UNLOCK_ALL, "");
			Assert.False(buyButton.activeSelf);
			run.Do("click ParentsState.onBack", "click ChooseLevelState.OnChooseLevel 6", "wait 2");
			Assert.IsType<PuzzleState>(run.State);
		}
	}

	[Fact]
	public void ALevelChoiceShownDuringThePurchaseRefreshesItsLocks()
	{
		using (GameRun run = new GameRun())
		{
			run.Do("wait 4");
			Assert.True(GameRun.Locked(6));
			StoreInventory.GiveItem(StoreAssets.PRODUCT_ID, 1);
			StoreEvents.OnItemPurchased(StoreAssets.GOOD_UNLOCK_ALL, "");
			Assert.False(GameRun.Locked(6));
		}
	}
}
