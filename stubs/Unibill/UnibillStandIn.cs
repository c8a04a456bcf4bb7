// Test hooks of the Unibill stand-in (no Unibill counterpart): what the store says is owned and how it answers a purchase.
using System.Collections.Generic;

public static class UnibillStandIn
{
	static readonly Dictionary<string, int> sCounts = new Dictionary<string, int>();
	internal static bool sAnswerPaid;
	internal static Unibill.PurchaseFailureReason sFailureReason = Unibill.PurchaseFailureReason.Unknown;

	public static void SetPurchased(string productId, int count) { sCounts[productId] = count; }
	public static void AnswerPurchasesPaid(bool paid) { sAnswerPaid = paid; }
	public static void AnswerPurchasesCancelled(bool cancelled) { sFailureReason = cancelled ? Unibill.PurchaseFailureReason.UserCancelled : Unibill.PurchaseFailureReason.Unknown; }
	public static void Reset() { sCounts.Clear(); sAnswerPaid = false; sFailureReason = Unibill.PurchaseFailureReason.Unknown; Unibiller.ClearHandlers(); }
	internal static int PurchaseCount(string id) { int n; return id != null && sCounts.TryGetValue(id, out n) ? n : 0; }
}
