using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game from its start: the example's scene on a fresh engine, store and prefs,
/// played through the example's commands, with the console kept for reading.
/// </summary>
public class GameRun : IDisposable
{
	public StringWriter Log = new StringWriter();
	public Player Player = new Player();
	private TextWriter console = Console.Out;

	public GameRun(bool clearPrefs = true)
	{
		Host.EndRun();
		if (clearPrefs)
		{
			PlayerPrefs.DeleteAll();
		}
		StoreEvents.OnSoomlaStoreInitialized = null;
		StoreEvents.OnItemPurchased = null;
		StoreEvents.OnMarketPurchase = null;
		StoreEvents.OnMarketPurchaseCancelled = null;
		StoreEvents.OnMarketRefund = null;
		Advertisement.nextResult = ShowResult.Finished;
		SoomlaStore.Initialize(new StoreAssets());
		StoreInventory.TakeItem(StoreAssets.PRODUCT_ID, StoreInventory.GetItemBalance(StoreAssets.PRODUCT_ID));
		Console.SetOut(Log);
		Scene.Build();
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Player.Execute(line);
		}
	}

	public BaseState State
	{
		get { return Game.Instance.GetState(); }
	}

	public T Get<T>() where T : Component
	{
		return GameObject.Find("Logic").GetComponent<T>();
	}

	/// <summary>
	/// A level button of the open level choice; its Lock child is shown while the level is locked.
	/// </summary>
	public static GameObject LevelButton(int level)
	{
		return Utils.getChildGameObject(GameObject.Find("ChooseLevelContent"), "Level" + level);
	}

	public static bool Locked(int level)
	{
		return Utils.getChildGameObject(LevelButton(level), "Lock", true).activeSelf;
	}

	public void Dispose()
	{
		Host.EndRun();
		Console.SetOut(console);
	}
}
