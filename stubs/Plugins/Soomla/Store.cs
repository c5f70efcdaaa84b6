// Stand-in for the Soomla Store SDK (namespace Soomla.Store) and the market billing behind it:
// SoomlaStore (init, restore, market refresh), StoreInventory (buy, balances), StoreInfo (the goods
// read from the game's IStoreAssets) and StoreEvents (the events the real store raises).
// No payment can be made here: every market purchase ends as cancelled, through the same
// events the real store raises, and a restore finds nothing. Only a test may set MarketBilling.Answer
// to Paid; nothing in src/ or the host sets it.

using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
	/// <summary>
	/// How the stand-in market answers a purchase.
	/// </summary>
	public enum MarketAnswer
	{
		/// <summary>The buyer closes the payment dialog without paying: OnMarketPurchaseCancelled.</summary>
		Cancelled,
		/// <summary>Paid: OnMarketPurchase, then the good is given. For tests only.</summary>
		Paid,
	}

	/// <summary>
	/// The stand-in market's answer to purchases. Cancelled unless a test sets it.
	/// </summary>
	public static class MarketBilling
	{
		/// <summary>Test-only switch; src/ and the host leave it at Cancelled.</summary>
		public static MarketAnswer Answer = MarketAnswer.Cancelled;
	}

	/// <summary>
	/// The events the store raises. Handlers are attached with +=.
	/// </summary>
	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<int> OnUnexpectedStoreError;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;

		internal static void SoomlaStoreInitialized()
		{
			if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized();
		}

		internal static void MarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload)
		{
			if (OnMarketPurchase != null) OnMarketPurchase(pvi, purchaseToken, payload);
		}

		internal static void MarketPurchaseCancelled(PurchasableVirtualItem pvi)
		{
			if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(pvi);
		}

		internal static void RestoreTransactionsFinished(bool success)
		{
			if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
		}

		internal static void MarketItemsRefreshFinished(List<MarketItem> items)
		{
			if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items);
		}
	}

	/// <summary>
	/// The items read from the game's IStoreAssets at SoomlaStore.Initialize.
	/// </summary>
	public static class StoreInfo
	{
		public static List<VirtualGood> Goods = new List<VirtualGood>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Goods = new List<VirtualGood>();
			VirtualGood[] goods = assets.GetGoods();
			if (goods != null) {
				// The game's array may have empty slots (GorioAsset sizes it by product IDs).
				foreach (VirtualGood good in goods) {
					if (good != null) {
						Goods.Add(good);
					}
				}
			}
		}

		internal static PurchasableVirtualItem GetPurchasableItem(string itemId)
		{
			foreach (VirtualGood good in Goods) {
				if (good.ID == itemId) {
					return good;
				}
			}
			throw new VirtualItemNotFoundException("ItemId", itemId);
		}
	}

	/// <summary>
	/// Buying and the balance of each item, kept in memory.
	/// </summary>
	public static class StoreInventory
	{
		private static readonly Dictionary<string, int> s_Balances = new Dictionary<string, int>();

		/// <summary>
		/// Starts a market purchase of the item; the result comes through StoreEvents.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItem(itemId);
			PurchaseWithMarket market = (PurchaseWithMarket)pvi.PurchaseType;
			Debug.Log("[Store stand-in] market purchase of " + market.MarketItem.ProductId + ": " + MarketBilling.Answer);

			switch (MarketBilling.Answer) {
			case MarketAnswer.Paid:
				StoreEvents.MarketPurchase(pvi, Guid.NewGuid().ToString(), new Dictionary<string, string>());
				VirtualGood good = pvi as VirtualGood;
				if (good != null) {
					SetBalance(itemId, good.BalanceAfterGive(GetItemBalance(itemId)));
				}
				break;
			default:
				StoreEvents.MarketPurchaseCancelled(pvi);
				break;
			}
		}

		public static int GetItemBalance(string itemId)
		{
			StoreInfo.GetPurchasableItem(itemId);
			int balance;
			return s_Balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		internal static void SetBalance(string itemId, int balance)
		{
			s_Balances[itemId] = balance;
		}
	}

	public static class SoomlaStore
	{
		/// <summary>
		/// Reads the game's store assets, reports the store initialized and, as the real store does
		/// once billing is set up, fetches the market items' details.
		/// </summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Debug.Log("[Store stand-in] initialized with " + StoreInfo.Goods.Count + " goods, assets version " + storeAssets.GetVersion());
			StoreEvents.SoomlaStoreInitialized();
			RefreshMarketItemsDetails();
			return true;
		}

		/// <summary>
		/// Asks the market for earlier purchases. Nothing was ever paid, so nothing is restored:
		/// the restore finishes successfully and no balance changes.
		/// </summary>
		public static void RestoreTransactions()
		{
			Debug.Log("[Store stand-in] restore: no purchases found");
			StoreEvents.RestoreTransactionsFinished(true);
		}

		/// <summary>
		/// Lists the market items of the goods read from the assets, each priced with the asset's
		/// price formatted as currency in the current culture.
		/// </summary>
		public static void RefreshMarketItemsDetails()
		{
			List<MarketItem> items = new List<MarketItem>();
			foreach (VirtualGood good in StoreInfo.Goods) {
				PurchaseWithMarket market = good.PurchaseType as PurchaseWithMarket;
				if (market != null) {
					market.MarketItem.MarketPriceAndCurrency = market.MarketItem.Price.ToString("C", CultureInfo.CurrentCulture);
					items.Add(market.MarketItem);
				}
			}
			StoreEvents.MarketItemsRefreshFinished(items);
		}
	}
}
