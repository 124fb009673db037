/// <summary>
/// Ids of the interface tutorials that TutorialManager points at; the table starts empty and no tutorial has an id yet.
/// </summary>
public enum TutorialTypes
{
}
