/// <summary>
/// Why a flight failed: a crash or running out of fuel.
/// </summary>
public enum FailedCause
{
    Crash,
    Fuel
}
