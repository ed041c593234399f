/*
 * Masks listed words in text and makes guest names.
 */
using UnityEngine;
using System.Text.RegularExpressions;

// Player name filter.
public static class BannedWords
{
    static string[] words = { "fuck", "shit", "cunt", "bitch", "bastard", "wanker", "dick", "piss", "twat", "slut" };

    public static string checkSwearing(string text)
    {
        foreach (string word in words)
            text = Regex.Replace(text, word, new string('*', word.Length), RegexOptions.IgnoreCase);
        return text;
    }

    public static string GetRandom()
    {
        // The integer Range excludes its top, giving 1000 to 9999.
        return "Guest" + Random.Range(1000, 10000);
    }
}
