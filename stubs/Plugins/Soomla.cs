// Stand-in for the Soomla Store plug-in (billing): balances kept in memory, every market purchase is cancelled.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualGood[] GetGoods();
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class PurchaseWithMarket
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchasableVirtualItem
	{
		public string Name, Description, ItemId;
		public PurchaseWithMarket PurchaseType;
	}

	public class VirtualGood : PurchasableVirtualItem
	{
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrency
	{
	}

	public class VirtualCurrencyPack
	{
	}

	public class VirtualCategory
	{
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
	}

	public static class SoomlaStore
	{
		internal static Dictionary<string, VirtualGood> goods;
		internal static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void Initialize(IStoreAssets assets)
		{
			goods = new Dictionary<string, VirtualGood>();
			// Only the goods are registered: the currencies, packs and categories in the assets
			// are never read here, unlike Soomla.
			foreach (VirtualGood good in assets.GetGoods())
				goods[good.ItemId] = good;
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}
	}

	public static class StoreInventory
	{
		static VirtualGood Good(string itemId)
		{
			if (SoomlaStore.goods == null)
				throw new InvalidOperationException("Soomla store is not initialized");
			if (!SoomlaStore.goods.TryGetValue(itemId, out VirtualGood good))
				throw new KeyNotFoundException("Couldn't find VirtualItem with itemId: " + itemId);
			return good;
		}

		public static int GetItemBalance(string itemId)
		{
			Good(itemId);
			return SoomlaStore.balances.GetValueOrDefault(itemId);
		}

		public static void GiveItem(string itemId, int amount)
		{
			SoomlaStore.balances[itemId] = GetItemBalance(itemId) + amount;
		}

		public static void TakeItem(string itemId, int amount)
		{
			GiveItem(itemId, -amount);
		}

		public static void BuyItem(string itemId)
		{
			VirtualGood good = Good(itemId);
			UnityEngine.Debug.Log("Soomla: market purchase of " + good.PurchaseType.ProductId + " (" + good.PurchaseType.Price + ") cancelled");
			StoreEvents.OnMarketPurchaseCancelled?.Invoke(good);
		}
	}
}
