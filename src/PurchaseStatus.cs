/// <summary>
/// Outcome of a purchase attempt: success or fail.
/// </summary>
public enum PurchaseStatus
{
    Success,
    Fail
}
