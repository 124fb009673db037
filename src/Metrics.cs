/// <summary>
/// Unit system for readouts: knots, metric or imperial.
/// </summary>
public enum Metrics
{
    Knots,
    Metric,
    Imperial
}
