/// <summary>
/// A tag to define the users response regarding analytics consent.
/// </summary>
public enum GDPRConsent
{
  /// <summary>
  /// Unset is the first member, so it is the default value of any GDPRConsent field.
  /// </summary>
  Unset,
  Accept,
  Deny
}
