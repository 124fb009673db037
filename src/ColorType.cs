/// <summary>
/// Selects one of five colour slots: Body, Model, Paint, Diff1 or Diff2.
/// </summary>
public enum ColorType
{
    Body,
    Model,
    Paint,
    Diff1,
    Diff2
}
