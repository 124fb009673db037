/// <summary>
/// Kind of cloud operation reported through the CloudOperation delegate: save, load or login.
/// </summary>
public enum Operation
{
    Save,
    Load,
    Login
}
