/*
 * Lists the five point packs given to SoomlaStore.Initialize. Each pairs the item id that buyPoint
 * takes with a point amount, the shared currency id and a market product id with its price.
 */
using UnityEngine;
using Soomla.Store;

/// <summary>
/// ストアに登録する商品（忍ポイントのパック）
/// </summary>
public class NinjaStoreAssets : IStoreAssets {
	//定数
	private const string CURRENCY_ITEM_ID = "ninja_point";	// 忍ポイント

	//--------------------------------
	//ポイントパック
	//--------------------------------
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// A new array is built on each call. Larger packs give more points per price unit:
		// 1000/120 is about 8.3 and 35000/3000 is about 11.7.
		return new VirtualCurrencyPack[] {
			new VirtualCurrencyPack("1000 Ninja Points", "忍ポイント1,000pt", "point_pack_01", 1000, CURRENCY_ITEM_ID,
				new PurchaseWithMarket("jp.co.jalneto.ninjachopzs.pointspack_01", 120)),
			new VirtualCurrencyPack("3300 Ninja Points", "忍ポイント3,300pt", "point_pack_02", 3300, CURRENCY_ITEM_ID,
				new PurchaseWithMarket("jp.co.jalneto.ninjachopzs.pointspack_02", 360)),
			new VirtualCurrencyPack("6000 Ninja Points", "忍ポイント6,000pt", "point_pack_03", 6000, CURRENCY_ITEM_ID,
				new PurchaseWithMarket("jp.co.jalneto.ninjachopzs.pointspack_03", 600)),
			new VirtualCurrencyPack("13000 Ninja Points", "忍ポイント13,000pt", "point_pack_04", 13000, CURRENCY_ITEM_ID,
				new PurchaseWithMarket("jp.co.jalneto.ninjachopzs.pointspack_04", 1200)),
			new VirtualCurrencyPack("35000 Ninja Points", "忍ポイント35,000pt", "point_pack_05", 35000, CURRENCY_ITEM_ID,
				new PurchaseWithMarket("jp.co.jalneto.ninjachopzs.pointspack_05", 3000))
		};
	}
}
