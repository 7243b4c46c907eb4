/*
 * Reads key=value lines from a text asset into a lookup table and fills stored patterns with
 * arguments on request. FromTextAsset builds the dictionary once, and Translate then reads it and
 * hands the pattern to string.Format.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using brasatia.utils;

public class LocalizedTextBundle : TranslationBundle
{
    private readonly Dictionary<string, string> entries;

    private LocalizedTextBundle(Dictionary<string, string> entries)
    {
        this.entries = entries;
    }

    public static LocalizedTextBundle FromTextAsset(TextAsset textAsset)
    {
        Dictionary<string, string> translations = new Dictionary<string, string>();
        string fileText = textAsset.text;
        char[] lineSeparators = new char[] { '\n' };
        foreach (string line in fileText.Split(lineSeparators))
        {
            int separatorIndex = line.IndexOf('=');
            // Lines with no '=' are skipped, and so are lines starting with '=', because an empty
            // key gives index 0, as in "=x".
            if (separatorIndex <= 0)
            {
                continue;
            }
            string key = line.Substring(0, separatorIndex).Trim();
            // Splitting on '\n' alone leaves a trailing '\r' on each line, and Trim removes it
            // here.
            string value = line.Substring(separatorIndex + 1).Trim();
            // A repeated key makes Add throw, so a file with a duplicate key fails to load.
            translations.Add(key, value);
        }
        return new LocalizedTextBundle(translations);
    }

    public string Translate(string key, params object[] parameters)
    {
        // An unknown key makes the indexer throw KeyNotFoundException instead of returning a
        // fallback.
        string format = this.entries[key];
        return string.Format(format, parameters);
    }
}
