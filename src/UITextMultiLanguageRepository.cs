/// <summary>
/// Static wrapper that forwards localization lookups by id to LanguageParser.GetText.
/// </summary>
public class UITextMultiLanguageRepository
{
    public UITextMultiLanguageRepository()
    {

    }

    public static string getLocalizeString(string id)
    {
        return LanguageParser.GetText(id);
    }
}
