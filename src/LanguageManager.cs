using System.Collections.Generic;

/// <summary>
/// The game's texts from the Language data file, by LanguageID number or by key (item names too).
/// </summary>
public class LanguageManager
{
    static LanguageManager m_Instance;
    Dictionary<string, string[]> m_Texts = GameDataManager.LoadTable("Language");

    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new LanguageManager();
            return m_Instance;
        }
    }

    public string GetLanguage(LanguageID id)
    {
        return GetLanguage(((int)id).ToString());
    }

    public string GetLanguage(string key)
    {
        return m_Texts[key][1];
    }
}
