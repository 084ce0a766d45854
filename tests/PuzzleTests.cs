/*
 * Plays the jigsaw step of level 1 by dragging slot pieces onto the hidden piece places. It checks
 * snapping, the return of far drops, easy mode and leaving the puzzle. Places lists the targets
 * and Placed tests whether any RendererLayer sits within 0.01 of a target. Place repeats drags
 * until a given number of targets is covered.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
	private static GameRun StartPuzzle()
	{
		// The caller owns the returned run and must dispose it.
		GameRun run = new GameRun();
		run.Do("wait 4", "click ChooseLevelState.OnChooseLevel 1", "wait 2");
		Assert.IsType<PuzzleState>(run.State);
		return run;
	}

	/// <summary>
	/// The places of the pieces: the hidden pieces of the picture that was cut.
	/// </summary>
	private static List<Vector3> Places()
	{
		List<Vector3> places = new List<Vector3>();
		foreach (Transform piece in Utils.getChildrenInObject(GameObject.Find("Items"), true))
		{
			places.Add(piece.position);
		}
		return places;
	}

	private static bool Placed(Vector3 place)
	{
		foreach (RendererLayer piece in Object.FindObjectsOfType(typeof(RendererLayer)))
		{
			if ((piece.transform.position - place).magnitude < 0.01f)
			{
				return true;
			}
		}
		return false;
	}

	private static DragPuzzleItem Slot(int id)
	{
		return GameObject.Find("Slot" + id).GetComponent<DragPuzzleItem>();
	}

	private static string Point(Vector3 point)
	{
		// The invariant culture keeps a dot as decimal separator in the command text.
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", point.x, point.y);
	}

	/// <summary>
	/// Drags the first slot's piece to the free places in turn until the given count is placed.
	/// </summary>
	private static void Place(GameRun run, List<Vector3> free, int count, bool overshoot = false)
	{
		// left is how many places must stay free; up to 12 drags cycle through the free list, and
		// each drag removes every place it covered, so a miss moves on to the next place.
		int left = free.Count - count;
		for (int tries = 0; free.Count > left && tries < 12; tries++)
		{
			Vector3 place = free[tries % free.Count];
			// Overshoot drops at the place mirrored away from the slot: with the slot at (0, -4)
			// and a place at (1, 1), the drop lands at (2, 6).
			Vector3 end = overshoot ? place * 2 - GameObject.Find("Slot0").transform.position : place;
			run.Do("uidrag Slot0 " + Point(end), "wait 1");
			free.RemoveAll(Placed);
		}
		Assert.Equal(left, free.Count);
	}

	[Fact]
	public void PiecesDroppedOnTheirPlacesSnapAndTheLevelSceneFollows()
	{
		using (GameRun run = StartPuzzle())
		{
			List<Vector3> free = Places();
			Assert.Equal(Scene.PieceCount, free.Count);
			Place(run, free, 1);
			Assert.NotNull(Slot(2).GetDragged());
			Assert.Null(Slot(3).GetDragged());
			// With the first piece, four pieces are now placed, after which the level must go on
			// in LogicState.
			Place(run, free, 3);
			run.Do("wait 2");
			LogicState logic = Assert.IsType<LogicState>(run.State);
			Assert.Equal(1, logic.levelIndex);
		}
	}

	[Fact]
	public void APieceDroppedFarGoesBackAndEasyModeDropsItOnTheWay()
	{
		using (GameRun run = StartPuzzle())
		{
			GameObject piece = Slot(0).GetDragged();
			run.Do("uidrag Slot0 0 -4", "wait 1");
			Assert.Same(piece, Slot(0).GetDragged());
			Assert.True((piece.transform.position - GameObject.Find("Slot0").transform.position).magnitude < 0.01f);
			Assert.Equal("Custom/MaskShader", piece.GetComponent<Renderer>().material.shader.name);

			// With easy mode off, each overshooting drop must leave every place free; with it on,
			// an overshooting drag places one piece.
			UserPref.Instance.easyMode = false;
			List<Vector3> free = Places();
			foreach (Vector3 place in free.ToArray())
			{
				run.Do("uidrag Slot0 " + Point(place * 2 - GameObject.Find("Slot0").transform.position), "wait 1");
			}
			Assert.Equal(Scene.PieceCount, free.FindAll(place => !Placed(place)).Count);
			UserPref.Instance.easyMode = true;
			Place(run, free, 1, true);
			Assert.Equal("Custom/MaskShader", piece.GetComponent<Renderer>().material.shader.name);
		}
	}

	[Fact]
	public void TheBackKeyAndPauseReturnToTheLevelChoice()
	{
		using (GameRun run = StartPuzzle())
		{
			run.Do("back", "wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
			run.Do("click ChooseLevelState.OnChooseLevel 1", "wait 2", "click PuzzleState.onPause", "wait 2");
			Assert.IsType<ChooseLevelState>(run.State);
		}
	}
}
