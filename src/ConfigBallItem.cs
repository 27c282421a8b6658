/*
 * One ball row from a tab-separated file; its first line, blank lines and lines starting with //
 * are skipped.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigBallItem
{
    public int      	id;
    public string   	name;
    public int			levelUnlock;
    public int      	weight;
    public int      	type;
    public int			ballModelId;
}
