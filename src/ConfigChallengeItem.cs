/*
 * One challenge row read from a tab-separated file, skipping its header line, blank lines and
 * lines starting with //; the fields take the columns in declaration order.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigChallengeItem
{
    public int         id;
    public int         typeChallengeID;
    public bool        isConstValue;
    public float       multiplier;
    public int         plus;
    public bool        isExactly;
    public int         typeProcessTrackingID;
    public int         processTrackingCount;
    public bool        isRow;
    public int         expReward;
}
