// Stands in for Unibill's PurchaseFailedEvent and PurchaseFailureReason: why a purchase failed.
namespace Unibill
{
    public enum PurchaseFailureReason { BillingUnavailable, UserCancelled }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; }
        public PurchaseFailureReason Reason { get; }
        public string Message { get; }

        public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
        {
            PurchasedItem = item;
            Reason = reason;
            Message = message;
        }
    }
}
