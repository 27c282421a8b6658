using System.Collections.Generic;
using System.Reflection;
using FileHelpers;
using UnityEngine;

/// <summary>
/// Rows of T read from tab-separated TextAssets in Resources with FileHelpers, which follows the
/// row class attributes (header skipped, blank and "//" lines ignored, columns in field order).
/// </summary>
public class GConfigDataTable<T> : IConfigDataTable where T : class, new()
{
    public string tableName;
    protected List<T> records = new List<T>();
    // Field name -> Dictionary<TField, T>
    private Dictionary<string, object> indexes = new Dictionary<string, object>();

    public int count
    {
        get
        {
            return records.Count;
        }
    }

    public GConfigDataTable() : this(typeof(T).Name)
    {
    }

    public GConfigDataTable(string name)
    {
        tableName = name;
    }

    public void BeginLoadAppend()
    {
        records.Clear();
        indexes.Clear();
    }

    public void LoadFromAssetPath(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError(tableName + ": CAN NOT LOAD DATA FILE " + path);
            return;
        }
        FileHelperEngine<T> engine = new FileHelperEngine<T>();
        records.AddRange(engine.ReadString(asset.text));
    }

    public void EndLoadAppend()
    {
        OnDataLoaded();
    }

    protected virtual void OnDataLoaded()
    {
    }

    /// <summary>
    /// Indexes the records by the value of a public field; a later row wins on a duplicate value.
    /// </summary>
    protected void RebuildIndexField<TField>(string fieldName)
    {
        FieldInfo field = typeof(T).GetField(fieldName);
        Dictionary<TField, T> index = new Dictionary<TField, T>();
        foreach (T record in records)
        {
            index[(TField)field.GetValue(record)] = record;
        }
        indexes[fieldName] = index;
    }

    /// <summary>
    /// Returns null when the value is not in the index.
    /// </summary>
    protected T FindRecordByIndex<TField>(string fieldName, TField value)
    {
        object index;
        T record;
        if (indexes.TryGetValue(fieldName, out index) && ((Dictionary<TField, T>)index).TryGetValue(value, out record))
        {
            return record;
        }
        return null;
    }
}
