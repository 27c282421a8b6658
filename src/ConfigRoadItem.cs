/*
 * One road row: id, name, unlock level and model id, in column order.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigRoadItem
{
    public int      id;
    public string   name;
    public int      levelUnlock;
    public int      roadModelId;
}
