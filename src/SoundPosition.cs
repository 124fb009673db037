/// <summary>
/// Whether a sound plays inside the cabin or outside the plane.
/// </summary>
public enum SoundPosition
{
    Interior,
    Exterior
}
