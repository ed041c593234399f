// Stands in for Unibill's PurchaseFailedEvent and PurchaseFailureReason: why a purchase failed.
namespace Unibill
{
    public enum PurchaseFailureReason { BillingUnavailable, UserCancelled }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public PurchaseFailureReason Reason { get; private set; }
        public string Message { get; private set; }

        public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason, string message)
        {
            PurchasedItem = item;
            Reason = reason;
            Message = message;
        }
    }
}
