/// <summary>
/// Serializable wrapper holding one language's content as a ContentLanguage.
/// </summary>
[System.Serializable]
public class LanguageData
{
    public ContentLanguage contentLanguages;
}
