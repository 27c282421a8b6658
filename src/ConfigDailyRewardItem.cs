/*
 * One reward row: the day number, then its diamond, xp and sphere amounts.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigDailyRewardItem
{
    public int    day;
    public int    diamond;
    public int    xp;
    public int    sphere;
}
