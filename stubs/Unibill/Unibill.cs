// Stand-in for Unibill's types the game names: UnibillState, PurchasableItem and the Unibill namespace's purchase events.
namespace Unibill
{
	public enum PurchaseFailureReason { Unknown, UserCancelled }

	public class PurchaseEvent
	{
		public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
	}

	public class PurchaseFailedEvent
	{
		public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason) { PurchasedItem = item; Reason = reason; }
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }
	}
}

public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string LocalId { get; internal set; }
	public string name { get; internal set; }
	public string localizedPriceString { get; internal set; }
	public string isoCurrencySymbol { get; internal set; }
	public override string ToString() { return Id; }
}
