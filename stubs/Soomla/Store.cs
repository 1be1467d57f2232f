// Stand-in for the Soomla store SDK and the market's billing (Soomla.Store): the catalogue, balances kept in
// PlayerPrefs, an event on every balance change and purchases of coin packs. Billing is not rebuilt: the market
// answers unpaid and gives nothing; only tests set MarketPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public class VirtualCurrency {
		public string ItemId;
	}

	public class VirtualCurrencyPack {
		public string ItemId;
		public int CurrencyAmount;
		public string CurrencyItemId;
	}

	public class VirtualGood {
		public string ItemId;
		public int Price;
	}

	public static class StoreInfo {
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency> ();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack> ();
		public static List<VirtualGood> Goods = new List<VirtualGood> ();
	}

	public static class SoomlaStore {
		public static bool MarketPaid;
		public static Action StoreInitialized;
		public static Action<VirtualCurrency, int, int> CurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> GoodBalanceChanged;

		public static void Initialize (VirtualCurrency[] currencies, VirtualCurrencyPack[] packs, VirtualGood[] goods) {
			StoreInfo.Currencies = new List<VirtualCurrency> (currencies);
			StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack> (packs);
			StoreInfo.Goods = new List<VirtualGood> (goods);
			StoreInitialized ();
		}

		public static int GetBalance (string itemId) {
			return PlayerPrefs.GetInt (itemId + "_balance", 0);
		}

		// Adds the amount, negative to take, and reports the new balance and the amount added.
		public static void ChangeBalance (string itemId, int amount) {
			int balance = GetBalance (itemId) + amount;
			PlayerPrefs.SetInt (itemId + "_balance", balance);
			VirtualCurrency currency = StoreInfo.Currencies.Find (c => c.ItemId == itemId);
			if (currency != null) {
				CurrencyBalanceChanged (currency, balance, amount);
			} else {
				GoodBalanceChanged (StoreInfo.Goods.Find (g => g.ItemId == itemId), balance, amount);
			}
		}

		public static void BuyMarketItem (string packId) {
			VirtualCurrencyPack pack = StoreInfo.CurrencyPacks.Find (p => p.ItemId == packId);
			if (!MarketPaid) {
				Debug.Log ("purchase of " + packId + ": not paid");
				return;
			}
			ChangeBalance (pack.CurrencyItemId, pack.CurrencyAmount);
		}
	}
}
