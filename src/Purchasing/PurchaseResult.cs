/*
 * Outcome of a purchase attempt, telling lacking funds apart from other failure.
 */
namespace Purchasing
{
    public enum PurchaseResult
    {
        Success,
        InsufficientFunds,
        Failed
    }
}
