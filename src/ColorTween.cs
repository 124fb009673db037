/// <summary>
/// Direction of a colour tween: toward a target colour or away from one.
/// </summary>
public enum ColorTween
{
    ColorTo,
    ColorFrom
}
