using UnityEngine;
using System;
using Soomla.Store;

/// <summary>
/// The game's glue to the store: its catalogue, coin balance, prices and purchases, and the store's events passed
/// on to the scripts that listen.
/// </summary>
public class IAPBazzar : MonoBehaviour {

	public static IAPBazzar instance;
	public bool soomlaInitialized;
	// Where the next coin burst starts.
	public Vector3 coinParticlePosition;

	Action soomlaStoreInitializedListeners;
	Action<VirtualCurrency, int, int> currencyBalanceChangedListeners;
	Action<VirtualGood, int, int> goodBalanceChangedListeners;

	void Awake () {
		// Later copies destroy themselves so the first one is kept across scenes.
		if (instance) {
			DestroyImmediate (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	void Start () {
		SoomlaStore.StoreInitialized = onSoomlaStoreInitialized;
		SoomlaStore.CurrencyBalanceChanged = onCurrencyBalanceChanged;
		SoomlaStore.GoodBalanceChanged = onGoodBalanceChanged;
		SoomlaStore.Initialize (
			new VirtualCurrency[] { new VirtualCurrency { ItemId = "currency_seke" } },
			new VirtualCurrencyPack[] { Pack ("1_pack", 200), Pack ("2_pack", 500), Pack ("3_Pack", 1000), Pack ("4_pack", 2000), Pack ("5_pack", 5000) },
			new VirtualGood[] { new VirtualGood { ItemId = "add_hint_letter", Price = 30 }, new VirtualGood { ItemId = "hide_extra_button", Price = 20 }, new VirtualGood { ItemId = "regenerate_table", Price = 10 } });
	}

	VirtualCurrencyPack Pack (string itemId, int coins) {
		return new VirtualCurrencyPack { ItemId = itemId, CurrencyAmount = coins, CurrencyItemId = "currency_seke" };
	}

	void onSoomlaStoreInitialized () {
		soomlaInitialized = true;
		if (soomlaStoreInitializedListeners != null) {
			soomlaStoreInitializedListeners ();
		}
	}

	void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		if (currencyBalanceChangedListeners != null) {
			currencyBalanceChangedListeners (virtualCurrency, balance, amountAdded);
		}
	}

	void onGoodBalanceChanged (VirtualGood good, int balance, int amountAdded) {
		if (goodBalanceChangedListeners != null) {
			goodBalanceChangedListeners (good, balance, amountAdded);
		}
	}

	public void AddToSoomlaStoreInitializedListeners (Action listener) {
		soomlaStoreInitializedListeners += listener;
	}

	public void RemoveToSoomlaStoreInitializedListeners (Action listener) {
		soomlaStoreInitializedListeners -= listener;
	}

	public void AddToCurrencyBalanceChangedListeners (Action<VirtualCurrency, int, int> listener) {
		currencyBalanceChangedListeners += listener;
	}

	public void RemoveToCurrencyBalanceChangedListeners (Action<VirtualCurrency, int, int> listener) {
		currencyBalanceChangedListeners -= listener;
	}

	public void AddToGoodBalanceChangedListeners (Action<VirtualGood, int, int> listener) {
		goodBalanceChangedListeners += listener;
	}

	public void RemoveToGoodBalanceChangedListeners (Action<VirtualGood, int, int> listener) {
		goodBalanceChangedListeners -= listener;
	}

	/// <summary>
	/// A positive amount is given, a negative one taken. Coins the game awards burst from the middle of the
	/// screen, the rest from the point last touched.
	/// </summary>
	public void GiveItem (string itemId, int amount, bool fromScreenCenter) {
		Vector3 screenPoint = fromScreenCenter ? new Vector3 (Screen.width / 2, Screen.height / 2, 0) : Input.mousePosition;
		coinParticlePosition = Camera.main.ScreenToWorldPoint (screenPoint);
		SoomlaStore.ChangeBalance (itemId, amount);
	}

	public int GetItemBalance (string itemId) {
		return SoomlaStore.GetBalance (itemId);
	}

	public int GetItemPriceByItemId (string goodId) {
		return StoreInfo.Goods.Find (good => good.ItemId == goodId).Price;
	}

	// The pack's number of coins.
	public int GetCurrencyPackPriceById (string packId) {
		return StoreInfo.CurrencyPacks.Find (pack => pack.ItemId == packId).CurrencyAmount;
	}

	public void BuyItem (string packId) {
		SoomlaStore.BuyMarketItem (packId);
	}
}
