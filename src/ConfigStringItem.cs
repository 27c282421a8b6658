using FileHelpers;

/// <summary>
/// Tab-separated localization row: the text id, then one column per language. The language
/// columns are named like Unity's SystemLanguage values, in CyraraLocalization's order.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigStringItem
{
    public int      id;
    public string   English;
    public string   Vietnamese;
    public string   Spanish;
    public string   Portuguese;
    public string   French;
    public string   German;
    public string   Russian;
    public string   Japanese;
    public string   Korean;
    public string   ChineseSimplified;
}
