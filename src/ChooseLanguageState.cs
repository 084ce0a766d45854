/*
 * Language picker: choosing a language applies it through Game and pops back to the previous
 * state, and the back key pops without a change.
 */
using UnityEngine;

public class ChooseLanguageState : BaseState {

	public override void BeginState()
	{
		base.BeginState();
	}

	public override void EndState()
	{
		base.EndState();
	}

	public override void onKeyBack()
	{
		Game.Instance.popState();
	}

	public void ChooseLanguage(int lang)
	{
		Game.Instance.ChangeLanguage(lang);
		Game.Instance.popState();
	}
}
