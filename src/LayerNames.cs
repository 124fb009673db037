/// <summary>
/// Names of the Unity layers the code looks up with LayerMask.NameToLayer.
/// </summary>
public enum LayerNames
{
    Default,
    Garage
}
