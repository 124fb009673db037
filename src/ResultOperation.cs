/// <summary>
/// Cloud operation state; Waiting is 0, so it is the default before any result arrives.
/// </summary>
public enum ResultOperation
{
    Waiting,
    Success,
    Fail
}
