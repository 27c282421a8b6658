/*
 * One IAP row: the store product ID and its numeric product type.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigIAPItem
{
    public string   productID;
    public int      type;
}
