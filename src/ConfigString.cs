using System.Reflection;

/// <summary>
/// The localization table: texts looked up by id and language column.
/// </summary>
public class ConfigString : GConfigDataTable<ConfigStringItem>
{
    public ConfigString() : base("ConfigString") { }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
    }

    /// <summary>
    /// The text of an id in a language column; null when the id or the language is unknown.
    /// </summary>
    public string GetText(int id, string language)
    {
        ConfigStringItem item = FindRecordByIndex<int>("id", id);
        FieldInfo field = typeof(ConfigStringItem).GetField(language);
        if (item == null || field == null)
        {
            return null;
        }
        return (string)field.GetValue(item);
    }
}
