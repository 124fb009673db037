/// <summary>
/// Two-letter codes for the six supported languages.
/// </summary>
public enum SuportedLanguages
{
    EN,
    FR,
    ES,
    DE,
    IT,
    PT
}
