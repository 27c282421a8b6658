/*
 * One level row: the level number and its total experience. A new item defaults to level 1 with 0
 * experience.
 */
using FileHelpers;
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigUserLevelItem
{
    public int level;
    public int expTotal;

    public ConfigUserLevelItem()
    {
        level = (int)USER_LEVEL.LVL_1;
        expTotal = 0;
    }
}
