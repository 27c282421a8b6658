using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Texts of the current language from ConfigManager's ConfigString table. Language indexes are
/// 1-based positions in languageNames, the table's language columns; flagIcons follow the same
/// order. The language saved under OPTION_LANGUAGE is used from the start (English when none).
/// </summary>
public class CyraraLocalization : SingletonMono<CyraraLocalization>
{
    public static readonly string[] languageNames =
    {
        "English", "Vietnamese", "Spanish", "Portuguese", "French",
        "German", "Russian", "Japanese", "Korean", "ChineseSimplified"
    };

    public Sprite[] flagIcons;
    public string currLang = "English";

    void Awake()
    {
        ApplyLanguage(PlayerPrefs.GetInt(GameConst.OPTION_LANGUAGE, 0));
    }

    /// <summary>
    /// The text of an id in the current language. With fallbackToEnglish, a text missing in that
    /// language is taken from English. An unknown id gives an empty string.
    /// </summary>
    public string GetString(int id, bool fallbackToEnglish = true)
    {
        ConfigString table = ConfigManager.Instance.configString;
        if (table == null)
        {
            Debug.LogError("LOCALIZATION TABLE NOT LOADED");
            return string.Empty;
        }
        string text = table.GetText(id, currLang);
        if (string.IsNullOrEmpty(text) && fallbackToEnglish)
        {
            text = table.GetText(id, languageNames[0]);
        }
        if (text == null)
        {
            Debug.LogError("CAN NOT FIND STRING ID " + id);
            return string.Empty;
        }
        return text;
    }

    /// <summary>
    /// Entries "index_Name" for every language not in mainGameConfigs.IGNORE_LANGUAGE_LIST.
    /// </summary>
    public List<string> GetLanguageNameList()
    {
        List<string> ignoreList = SingletonMono<MainGameManager>.Instance.mainGameConfigs.IGNORE_LANGUAGE_LIST;
        List<string> result = new List<string>();
        for (int i = 0; i < languageNames.Length; i++)
        {
            if (!ignoreList.Contains(languageNames[i]))
            {
                result.Add((i + 1) + "_" + languageNames[i]);
            }
        }
        return result;
    }

    public void SetLanguage(int languageIndex)
    {
        ApplyLanguage(languageIndex);
        PlayerPrefs.SetInt(GameConst.OPTION_LANGUAGE, languageIndex);
    }

    /// <summary>
    /// An index out of range (0 = nothing saved) selects English.
    /// </summary>
    private void ApplyLanguage(int languageIndex)
    {
        if (languageIndex < 1 || languageIndex > languageNames.Length)
        {
            languageIndex = 1;
        }
        currLang = languageNames[languageIndex - 1];
    }
}
