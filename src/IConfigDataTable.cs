/// <summary>
/// A config table loaded from one or more data files appended in order.
/// </summary>
public interface IConfigDataTable
{
    void BeginLoadAppend();
    void LoadFromAssetPath(string path);
    void EndLoadAppend();
}
