// Stand-in for Unibill's Unibiller: reads the game's inventory (Resources/unibillInventory.json), reports ready, and answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	static PurchasableItem[] sItems = new PurchasableItem[0];

	// A new launch in the same process (tests) starts with no listeners left by an earlier player's game.
	internal static void ClearHandlers() { onBillerReady = null; onTransactionsRestored = null; onPurchaseCompleteEvent = null; onPurchaseFailed = null; onPurchaseDeferred = null; }
	public static PurchasableItem[] AllPurchasableItems { get { return sItems; } }

	public static void Initialise()
	{
		var state = UnibillState.SUCCESS;
		try { sItems = ReadInventory(); }
		catch (Exception e)
		{
			Debug.LogError("Unibill: the inventory could not be read: " + e.Message);
			sItems = new PurchasableItem[0];
			state = UnibillState.CRITICAL_ERROR;
		}
		Debug.Log("Unibill: initialised with " + sItems.Length + " products");
		var h = onBillerReady;
		if (h != null) h(state);
	}

	static PurchasableItem[] ReadInventory()
	{
		var asset = Resources.Load("unibillInventory.json", typeof(TextAsset)) as TextAsset;
		if (asset == null) throw new InvalidOperationException("Resources/unibillInventory.json is missing");
		var root = JObject.Parse(asset.text);
		var currency = (string)root["currency"] ?? "USD";
		return ((JArray)root["items"]).Select(t => new PurchasableItem
		{
			Id = (string)t["id"],
			LocalId = (string)t["id"],
			name = (string)t["name"] ?? (string)t["id"],
			localizedPriceString = (string)t["price"] ?? "",
			isoCurrencySymbol = (string)t["currency"] ?? currency,
		}).ToArray();
	}

	public static int GetPurchaseCount(PurchasableItem item) { return item == null ? 0 : UnibillStandIn.PurchaseCount(item.Id); }

	/// <summary>
	/// Answers within this call, paid or failed as UnibillStandIn is set; Unibill hands the
	/// purchase to the store and raises these events later, when the store answers.
	/// </summary>
	public static void initiatePurchase(PurchasableItem item)
	{
		if (item == null) return;
		if (UnibillStandIn.sAnswerPaid)
		{
			UnibillStandIn.SetPurchased(item.Id, UnibillStandIn.PurchaseCount(item.Id) + 1);
			Debug.Log("Unibill: purchase of " + item.Id + " paid");
			var done = onPurchaseCompleteEvent;
			if (done != null) done(new Unibill.PurchaseEvent(item, "stand-in receipt " + item.Id));
			return;
		}
		Debug.Log("Unibill: purchase of " + item.Id + " failed (" + UnibillStandIn.sFailureReason + ")");
		var failed = onPurchaseFailed;
		if (failed != null) failed(new Unibill.PurchaseFailedEvent(item, UnibillStandIn.sFailureReason));
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibill: restore transactions (" + sItems.Count(i => GetPurchaseCount(i) > 0) + " owned)");
		var h = onTransactionsRestored;
		if (h != null) h(true);
	}

}
