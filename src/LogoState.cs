using UnityEngine;
using System.Collections;

/// <summary>
/// First state after Game.Start: shows the logo menu, then goes on to the level choice.
/// </summary>
public class LogoState : BaseState {

	public float logoTime = 2.0f;

	public override void BeginState()
	{
		base.BeginState();
		StartCoroutine(ShowLogo());
	}

	private IEnumerator ShowLogo()
	{
		yield return StartCoroutine(StateWaitForSeconds(logoTime));
		Game.Instance.setState("ChooseLevelState", "MainTransition");
	}
}
