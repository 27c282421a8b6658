using FileHelpers;

namespace Evvezo.Data
{
    /// <summary>
    /// One note of a song's chart (tab-separated row): its time in seconds and its string index.
    /// </summary>
    [DelimitedRecord("\t")]
    [IgnoreFirst(1)]
    [IgnoreEmptyLines()]
    [IgnoreCommentedLines("//")]
    public class NoteData
    {
        public float timeAppear;
        public int stringIndex;
    }
}
