/// <summary>
/// Direction of a fade tween: toward a target opacity or away from one.
/// </summary>
public enum FadeTween
{
    FadeTo,
    FadeFrom
}
