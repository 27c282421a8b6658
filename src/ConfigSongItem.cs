using FileHelpers;

/// <summary>
/// Tab-separated song row. difficulty is 0 to 2; canTry nonzero lets a locked song be tried
/// through a rewarded video; noteName and musicName are Resources paths of the note chart and
/// the music.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines()]
[IgnoreCommentedLines("//")]
public class ConfigSongItem
{
    public int      id;
    public string   songName;
    public int      difficulty;
    public int      bgID;
    public int      singer;
    public int      canTry;
    public int      roadID;
    public string   noteName;
    public string   musicName;
}
