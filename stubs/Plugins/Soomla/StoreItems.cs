// Stand-in for the Soomla Store SDK (namespace Soomla.Store): the store asset definitions that a game
// hands to SoomlaStore.Initialize (IStoreAssets and the item, market and purchase-type classes that
// src/GorioAsset.cs builds). Only what src/ uses.

using Soomla;

namespace Soomla.Store
{
	/// <summary>
	/// The game's store definition, read once by SoomlaStore.Initialize.
	/// </summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>
	/// An item whose balance the store keeps (StoreInventory).
	/// </summary>
	public abstract class VirtualItem : SoomlaEntity
	{
		protected VirtualItem(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}

		/// <summary>
		/// Sets the kept balance of this item back to 0.
		/// </summary>
		public void ResetBalance()
		{
			StoreInventory.SetBalance(ID, 0);
		}
	}

	/// <summary>
	/// An item that can be bought; PurchaseType says how.
	/// </summary>
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		/// <summary>
		/// The balance after one unit of this good is given on top of the given balance.
		/// </summary>
		internal abstract int BalanceAfterGive(int balance);
	}

	/// <summary>
	/// A good bought once and kept for ever: its balance is 0 or 1.
	/// </summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		internal override int BalanceAfterGive(int balance)
		{
			return 1;
		}
	}

	// src/GorioAsset.cs names the three types below only as (empty) array element types; the store
	// stand-in reads no currencies, packs or categories.
	public class VirtualCurrency
	{
	}

	public class VirtualCurrencyPack
	{
	}

	public class VirtualCategory
	{
	}

	public abstract class PurchaseType
	{
	}

	/// <summary>
	/// Bought with real money through the market, under the market's product ID.
	/// </summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	/// <summary>
	/// A product as the market lists it. MarketPriceAndCurrency is empty until the market details
	/// are refreshed (SoomlaStore.RefreshMarketItemsDetails).
	/// </summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = string.Empty;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	/// <summary>
	/// Thrown when an item ID is not among the store assets.
	/// </summary>
	public class VirtualItemNotFoundException : System.Exception
	{
		public VirtualItemNotFoundException(string lookupField, string lookupValue)
			: base("Virtual item was not found when searching with " + lookupField + "=" + lookupValue)
		{
		}
	}
}
