/*
 * Plays level 1 through touches, drags and waits given in world coordinates. It checks animator
 * states, temporary controllers, parenting, sorting layers and the hint hand. StartLevel is the
 * shared entry: it toggles the puzzle mode, chooses level 1, waits 2 seconds and asserts a
 * LogicState.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	public static GameRun StartLevel()
	{
		GameRun run = new GameRun();
		run.Do("wait 4", "click ChooseLevelState.TogglePuzzleMode", "click ChooseLevelState.OnChooseLevel 1", "wait 2");
		Assert.IsType<LogicState>(run.State);
		return run;
	}

	[Fact]
	public void ALevelIsPlayedToItsWinScreenAndBackToTheLevelChoice()
	{
		using (GameRun run = StartLevel())
		{
			GameObject tapper = GameObject.Find("Tapper");
			// Touching (-4, 2) starts Tapper's Jump with its particles and adds an
			// ActionClickController, which is gone one second later.
			run.Do("touch -4 2", "wait 0.5");
			Assert.Equal("Jump", tapper.GetComponent<Animator>().currentState);
			Assert.NotNull(tapper.GetComponent<ActionClickController>());
			Assert.True(tapper.GetComponentsInChildren<ParticleSystem>()[0].isPlaying);
			run.Do("wait 1");
			Assert.Null(tapper.GetComponent<ActionClickController>());

			// Dragging from (-4, -2) to (4, -2) drops Item under Target on the Foreground layer
			// and wins the level. On the win screen the ambience volume is 0; 4 more seconds
			// return to the level choice.
			run.Do("drag -4 -2 4 -2", "wait 1.5");
			GameObject item = GameObject.Find("Item");
			Assert.Equal("Target", item.transform.parent.name);
			Assert.Equal("Foreground", item.GetComponent<SpriteRenderer>().sortingLayerName);
			Assert.True(GameObject.Find("Star").activeSelf);
			Assert.NotNull(GameObject.Find("Bird(Clone)"));
			Assert.Equal(0, GameObject.Find("Ambience").GetComponent<AudioSource>().volume);
			GameObject winscreen = Utils.getChildGameObject(GameObject.Find("Logic"), "Winscreen", true);
			Assert.True(winscreen.activeSelf);

			run.Do("wait 4");
			Assert.IsType<ChooseLevelState>(run.State);
			Assert.False(winscreen.activeSelf);
		}
	}

	[Fact]
	public void AMissedDragGoesBackAndLeavesTheStageToPlay()
	{
		using (GameRun run = StartLevel())
		{
			// A drag ending at (0, 0) misses, so Item is back at its start and keeps its
			// ActionDragController.
			run.Do("drag -4 -2 0 0", "wait 1");
			GameObject item = GameObject.Find("Item");
			Assert.Equal(new Vector3(-4, -2, 0), item.transform.position);
			Assert.NotNull(item.GetComponent<ActionDragController>());
			run.Do("back", "wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
		}
	}

	[Fact]
	public void TheTouchGoesToTheSpriteOnTheFrontLayer()
	{
		using (GameRun run = StartLevel())
		{
			GameObject balloon = GameObject.Find("Balloon");
			// Balloon is moved onto Item's spot and put on the Foreground layer, so the touch pops
			// Balloon and leaves Item where it was.
			balloon.transform.position = new Vector3(-4, -2, 0);
			balloon.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
			run.Do("touch -4 -2");
			Assert.Equal("Pop", balloon.GetComponent<Animator>().currentState);
			Assert.Equal(new Vector3(-4, -2, 0), GameObject.Find("Item").transform.position);
		}
	}

	[Fact]
	public void AHintShowsTheNextStageWhenThePlayerWaits()
	{
		using (GameRun run = StartLevel())
		{
			GameObject hand = Utils.getChildGameObject(GameObject.Find("Logic"), "Hand", true);
			// The hand is still hidden after 3 s and shows over the first stage at (-4, 2) by 4 s.
			// Once that stage is done, the drag hint reaches (4, -2) within 7.5 s, compared to
			// within 0.01.
			run.Do("wait 3");
			Assert.False(hand.activeSelf);
			run.Do("wait 1");
			Assert.True(hand.activeSelf);
			Assert.Equal(new Vector3(-4, 2, 0), hand.transform.position);
			Assert.Equal("HandClickNotify", hand.GetComponent<Animator>().currentState);

			run.Do("touch -4 2");
			Assert.False(hand.activeSelf);
			run.Do("wait 7.5");
			Assert.Equal("HandDragNotify", hand.GetComponent<Animator>().currentState);
			Assert.True((hand.transform.position - new Vector3(4, -2, 0)).magnitude < 0.01f);
		}
	}
}
