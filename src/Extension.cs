/*
 * Provides an in-place list shuffle, plus string helpers that remove spaces or replace accented
 * Vietnamese letters with plain Latin ones.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        System.Random rand = new Random();
        // Fisher–Yates from the end: each pass swaps position n-1 with a random index from 0 to
        // n-1, so a list of zero or one item stays unchanged.
        while (n > 1)
        {
            int k = (rand.Next(0, n)) % n;
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}


public static class StringExtensions
{
    /// <summary>
    /// Row 0 holds the plain letters. Every character in row i becomes row 0's character at i-1;
    /// for example, 'ấ' in row 1 becomes 'a' and 'đ' in row 11 becomes 'd'.
    /// </summary>
    static readonly string[] VietnameseSigns = new string[]
   {

        "aAeEoOuUiIdDyY",

        "áàạảãâấầậẩẫăắằặẳẵ",

        "ÁÀẠẢÃÂẤẦẬẨẪĂẮẰẶẲẴ",

        "éèẹẻẽêếềệểễ",

        "ÉÈẸẺẼÊẾỀỆỂỄ",

        "óòọỏõôốồộổỗơớờợởỡ",

        "ÓÒỌỎÕÔỐỒỘỔỖƠỚỜỢỞỠ",

        "úùụủũưứừựửữ",

        "ÚÙỤỦŨƯỨỪỰỬỮ",

        "íìịỉĩ",

        "ÍÌỊỈĨ",

        "đ",

        "Đ",

        "ýỳỵỷỹ",

        "ÝỲỴỶỸ"

   };



    public static string Sanitize(this string text)
    {
        return StripVietnameseAccent(text);
    }
    public static string StripWhiteSpace(this string text)
    {
        // Only the space character is removed; tabs and other whitespace stay.
        return text.Replace(" ", string.Empty);
    }

    public static string StripVietnameseAccent(string str)
    {      
        for (int i = 1; i < VietnameseSigns.Length; i++)
        {
            for (int j = 0; j < VietnameseSigns[i].Length; j++)
                str = str.Replace(VietnameseSigns[i][j], VietnameseSigns[0][i - 1]);
        }
        return str;
    }
}
