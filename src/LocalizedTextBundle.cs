using System;
using System.Collections.Generic;
using UnityEngine;
using brasatia.utils;

/// <summary>
/// Key/value text lookup loaded once from a TextAsset and then only read.
/// </summary>
public class LocalizedTextBundle : TranslationBundle
{
    private readonly Dictionary<string, string> entries;

    private LocalizedTextBundle(Dictionary<string, string> entries)
    {
        this.entries = entries;
    }

    public static LocalizedTextBundle FromTextAsset(TextAsset textAsset)
    {
        Dictionary<string, string> strs = new Dictionary<string, string>();
        string str = textAsset.text;
        // Lines are split on '\n' only. A trailing '\r' from CRLF files is removed by the Trim
        // calls below.
        char[] chrArray = new char[] { '\n' };
        foreach (string str1 in str.Split(chrArray))
        {
            int num = str1.IndexOf('=');
            // Skips lines with no '=' and lines that start with '=', since those have an empty
            // key. Only the first '=' splits the line, so a value may itself contain '='.
            if (num <= 0)
            {
                continue;
            }
            string str2 = str1.Substring(0, num).Trim();
            string str3 = str1.Substring(num + 1).Trim();
            // Add throws ArgumentException on a repeated key, so a duplicate line makes the whole
            // load fail.
            strs.Add(str2, str3);
        }
        return new LocalizedTextBundle(strs);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown key. The stored text is a composite format
    /// string, so "{0}" is filled from parameters. A stray brace or a placeholder index beyond the
    /// arguments throws FormatException.
    /// </summary>
    public string Translate(string key, params object[] parameters)
    {
        string str = this.entries[key];
        return string.Format(str, parameters);
    }
}
