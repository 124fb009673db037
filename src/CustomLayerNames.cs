/// <summary>
/// The explicit numbers are Unity layer indices, so they must stay in step with the project's layer
/// list.
/// </summary>
public enum CustomLayerNames
{
    Plane = 8,
    Props = 11,
    Low = 12,
    Medium = 13,
    High = 14,
    Garage = 15,
    Level_2 = Props,
    Level_3 = Low,
    Level_4 = Medium,
    Level_5 = High
}
