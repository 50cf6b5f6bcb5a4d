// Stand-in for the Soomla Unity3D Store plug-in (namespace Soomla.Store), written from the game's calls and the plug-in's public API shape.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
	// An item as the market (App Store / Google Play) describes it.
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketTitle;
		public string MarketPriceAndCurrency;
		public string MarketDescription;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class PurchaseType
	{
	}

	// Bought with real money through the market.
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	public class PurchasableVirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;
		public PurchaseType PurchaseType;

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	// A pack of an amount of a virtual currency.
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
		}
	}

	// The items a game sells, handed to SoomlaStore.Initialize.
	public interface IStoreAssets
	{
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public static class StoreInfo
	{
		static List<PurchasableVirtualItem> s_items = new List<PurchasableVirtualItem>();

		internal static void SetItems(IEnumerable<PurchasableVirtualItem> items)
		{
			s_items = new List<PurchasableVirtualItem>(items);
		}

		// the registered item with this item id; null when there is none
		public static PurchasableVirtualItem GetItemByItemId(string itemId)
		{
			foreach (PurchasableVirtualItem item in s_items) {
				if (item.ItemId == itemId) return item;
			}
			return null;
		}

		// the registered item sold under this market product id; null when there is none
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (PurchasableVirtualItem item in s_items) {
				PurchaseWithMarket pwm = item.PurchaseType as PurchaseWithMarket;
				if (pwm != null && pwm.MarketItem.ProductId == productId) return item;
			}
			return null;
		}
	}

	public static class SoomlaStore
	{
		// Registers the game's items. The stand-in's market knows them as registered: a market detail that the game
		// left empty is taken from the item (title from Name, description from Description, price in yen from Price).
		public static void Initialize(IStoreAssets storeAssets)
		{
			VirtualCurrencyPack[] packs = storeAssets.GetCurrencyPacks();
			StoreInfo.SetItems(packs);
			foreach (VirtualCurrencyPack pack in packs) {
				PurchaseWithMarket pwm = pack.PurchaseType as PurchaseWithMarket;
				if (pwm == null) continue;
				MarketItem mi = pwm.MarketItem;
				if (mi.MarketTitle == null) mi.MarketTitle = pack.Name;
				if (mi.MarketDescription == null) mi.MarketDescription = pack.Description;
				if (mi.MarketPriceAndCurrency == null) mi.MarketPriceAndCurrency = "¥" + mi.Price.ToString("N0", CultureInfo.InvariantCulture);
			}
		}
	}

	public static class StoreInventory
	{
		// Buys an item through the market. The stand-in's billing answers at once: cancelled, or paid when
		// StoreStandIn.AnswerPaid is set; an unknown item id is a store error.
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId);
			if (pvi == null) {
				EngineHost.Print("store: " + itemId + " error");
				StoreEvents.OnUnexpectedErrorInStore("no item with id " + itemId);
				return;
			}
			if (StoreStandIn.AnswerPaid) {
				EngineHost.Print("store: " + itemId + " paid");
				StoreEvents.OnMarketPurchase(pvi, "", new Dictionary<string, string>());
			} else {
				EngineHost.Print("store: " + itemId + " cancelled");
				StoreEvents.OnMarketPurchaseCancelled(pvi);
			}
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
	}

	// Not part of Soomla: the switch of the stand-in's billing, for tests. False (the default): every purchase is cancelled.
	public static class StoreStandIn
	{
		public static bool AnswerPaid = false;
	}
}
