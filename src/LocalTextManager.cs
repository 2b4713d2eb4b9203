/*
 * Loads the text table once, on the first call for the shared instance, into a dictionary keyed by
 * id; each lookup then picks the Chinese or English column by the player's current language option
 * and formats it.
 */
using System.Collections.Generic;
using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// The game's texts by id, in the player's language, from Resources/LocalText.txt: one text a line,
/// "id, tab, Chinese, tab, English". {0}, {1}… take the arguments.
/// </summary>
public class LocalTextManager
{
    static LocalTextManager _instance;

    readonly Dictionary<int, string[]> _texts = new Dictionary<int, string[]>();

    public static LocalTextManager SharedTextManager()
    {
        if (_instance == null)
        {
            _instance = new LocalTextManager();
            _instance.load();
        }
        return _instance;
    }

    void load()
    {
        foreach (string line in Resources.Load<TextAsset>("LocalText").text.Split('\n'))
        {
            string[] parts = line.TrimEnd('\r').Split('\t');
            // Lines without exactly three tab-separated parts, such as blank ones, are skipped; a
            // repeated id keeps its last line.
            if (parts.Length == 3)
            {
                _texts[int.Parse(parts[0])] = new[] { parts[1], parts[2] };
            }
        }
    }

    public string GetText(int textId, params object[] args)
    {
        string[] text;
        if (!_texts.TryGetValue(textId, out text))
        {
            Debug.LogWarning("No text " + textId);
            return string.Empty;
        }
        bool isEnglish = GameDataManager.Instance().OptionData.GetLanguageType() == LanguageType.English;
        // Any language other than English reads column 0, the Chinese text.
        return string.Format(text[isEnglish ? 1 : 0], args);
    }
}
