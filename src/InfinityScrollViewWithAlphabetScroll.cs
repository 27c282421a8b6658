using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class InfinityScrollViewWithAlphabetScroll : InfinityScrollView
{
    const char SPECIAL_CHAR_AFTER_Z = '#';
    const char FIRST_CHAR_IN_ALPHABET = 'A';
    const char LAST_CHAR_IN_ALPHABET = 'Z';
    // Index of each alphabet in song data
    [Header("AlphabetScroll")]
    private Dictionary<char, int> dicIndexAlphabetInData = new Dictionary<char, int>();

    /// <summary>
    /// Return the index of song 
    /// Return the last index if not match
    /// </summary>
    public int GetIndexOfCharInListSongData(char currentChar)
    {
        // Characters above Z map to the "#" group.
        if (currentChar > LAST_CHAR_IN_ALPHABET)
        {
            currentChar = SPECIAL_CHAR_AFTER_Z;
        }

        if (!dicIndexAlphabetInData.ContainsKey(currentChar))
        {
            // Letters with no entry in the dictionary fall back to the last song.
            return totalNumberItem - 1; // if not match, return this
        }
        else 
        {
            return dicIndexAlphabetInData[currentChar];
        }
    }
}
