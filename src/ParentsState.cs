using UnityEngine;

/// <summary>
/// Parents' area pushed over the level choice; its buy button is shown only while the game is not
/// unlocked.
/// </summary>
public class ParentsState : BaseState {

	private const string buyButtonName = "BuyButton";

	public override void BeginState()
	{
		base.BeginState();
		UpdateButtons();
	}

	public override void ContinuedState()
	{
		base.ContinuedState();
		UpdateButtons();
	}

	public void UpdateButtons()
	{
		GameObject buyButton = Utils.getChildGameObject(rootMenuInstance, buyButtonName, true);
		buyButton.SetActive(!Game.Instance.IsUnlocked());
	}

	public void onBack()
	{
		Game.Instance.popState();
	}

	public override void onKeyBack()
	{
		Game.Instance.popState();
	}
}
