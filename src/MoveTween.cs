/// <summary>
/// Transform tween kinds: move, scale or rotate, toward or from a target, plus RotateBy.
/// </summary>
public enum MoveTween
{
    MoveTo,
    ScaleTo,
    MoveFrom,
    ScaleFrom,
    RotateTo,
    RotateFrom,
    RotateBy
}
