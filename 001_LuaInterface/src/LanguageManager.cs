using System.Collections.Generic;

/// <summary>
/// 界面文字表: TxtFiles/Language, one "id = text" line per id. The text is everything after
/// " = ", spaces kept, since many texts are joined to numbers and names.
/// </summary>
public class LanguageManager
{
    private static LanguageManager m_languageManager = null;

    private Dictionary<int, string> m_texts = new Dictionary<int, string>();

    private LanguageManager()
    {
        string all = TxtHelper.ReadTxtFileToString("TxtFiles/Language");
        foreach (string line in all.Split('\n'))
        {
            int pos = line.IndexOf(" = ");
            int id = 0;
            if (pos > 0 && int.TryParse(line.Substring(0, pos), out id))
            {
                m_texts[id] = line.Substring(pos + 3).TrimEnd('\r');
            }
        }
    }

    public static LanguageManager GetInstance()
    {
        if (m_languageManager == null)
        {
            m_languageManager = new LanguageManager();
        }
        return m_languageManager;
    }

    /// <summary>
    /// An id missing from the table gives the id itself as text.
    /// </summary>
    public string Get(int id)
    {
        string text = null;
        if (m_texts.TryGetValue(id, out text))
        {
            return text;
        }
        return id.ToString();
    }
}
