using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays one level: every controller with a stage order is a stage, and the level is won when the
/// last stage has finished. A hint shows the next stage after a while without any action.
/// </summary>
public class LogicState : BaseGameState
{
	public GameObject hand;
	public float hintTime = 5.0f;
	public float winscreenTime = 3.0f;

	private List<ActionControllerBase> stages = new List<ActionControllerBase>();
	private GameObject winscreen;

	public void setLevel(int level)
	{
		levelIndex = level;
	}

	public override void BeginState()
	{
		base.BeginState();
		Load();

		stages.Clear();
		ActionControllerBase[] controllers = curLevelObject.GetComponentsInChildren<ActionControllerBase>(true);
		foreach (ActionControllerBase controller in controllers)
		{
			if (controller.stageOrder != ActionControllerBase.PermanentOrder)
			{
				stages.Add(controller);
			}
		}
		winscreen = Game.getChildGameObject(Game.Instance.gameObject, "Winscreen", true);
		StartCoroutine("ShowHint");
	}

	public override void EndState()
	{
		HideHint();
		if (winscreen)
		{
			winscreen.SetActive(false);
		}
		base.EndState();
	}

	public void onPause(Object sender)
	{
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}

	public override void onKeyBack()
	{
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}

	public void OnAction(ActionControllerBase controller)
	{
		HideHint();
		StopCoroutine("ShowHint");
		StartCoroutine("ShowHint");
	}

	/// <summary>
	/// A finished stage is done for good: its controller is destroyed, which also lets the
	/// controllers that wait for it start.
	/// </summary>
	public void OnActionFinished(ActionControllerBase controller, bool stage)
	{
		if (!stage || !stages.Remove(controller))
		{
			return;
		}
		Destroy(controller);
		if (stages.Count == 0)
		{
			StopCoroutine("ShowHint");
			StartCoroutine(FinishLevel());
		}
	}

	private IEnumerator FinishLevel()
	{
		winscreen.SetActive(true);
		yield return StartCoroutine(StateWaitForSeconds(winscreenTime));
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}

	private IEnumerator ShowHint()
	{
		yield return StartCoroutine(StateWaitForSeconds(hintTime));
		ActionControllerBase next = null;
		foreach (ActionControllerBase controller in stages)
		{
			if (next == null || controller.stageOrder < next.stageOrder)
			{
				next = controller;
			}
		}
		if (next != null && hand)
		{
			hand.SetActive(true);
			next.ShowNotify(hand);
		}
	}

	private void HideHint()
	{
		if (hand)
		{
			hand.SetActive(false);
			TweenObject tweenObject = hand.GetComponent<TweenObject>();
			if (tweenObject)
			{
				tweenObject.tweener.clear();
			}
		}
	}
}
