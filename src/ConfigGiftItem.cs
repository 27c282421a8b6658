/*
 * One gift row: its waiting time in seconds and its diamond reward.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigGiftItem 
{
    public int totalSecond;
    public int diamondReward;
}
