/*
 * Static text helpers: they join key/value sequences into one string, capitalize a first character
 * and strip bracketed tags. The short dictionaryToString overload only passes default delimiters
 * to the full one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

internal class StringHelpers
{
    public StringHelpers()
    {
    }

    public static string dictionaryToString<T, V>(IEnumerable<KeyValuePair<T, V>> items)
    {
        return StringHelpers.dictionaryToString<T, V>(items, "[", "{0}='{1}'", ", ", "]");
    }

    public static string dictionaryToString<T, V>(IEnumerable<KeyValuePair<T, V>> items, string prefix, string format, string separator, string suffix)
    {
        // A null or empty format falls back to a pattern that adds a trailing space after each
        // pair.
        string pattern = (string.IsNullOrEmpty(format) ? "{0}='{1}' " : format);
        StringBuilder stringBuilder = new StringBuilder(prefix);
        bool isFirst = true;
        foreach (KeyValuePair<T, V> pair in items)
        {
            // The separator goes only between items, so two pairs give "[a='1', b='2']" and no
            // items give "[]".
            if (!isFirst)
            {
                stringBuilder.Append(separator);
            }
            isFirst = false;
            stringBuilder.AppendFormat(pattern, pair.Key, pair.Value);
        }
        return string.Concat(stringBuilder.ToString(), suffix);
    }

    public static string FirstCharToUpper(string iInput)
    {
        if (iInput == null)
        {
            return iInput;
        }
        // For length 0 or 1 the whole string is uppercased, so "" stays "" and "x" becomes "X".
        if (iInput.Length <= 1)
        {
            return iInput.ToUpper();
        }
        return string.Concat(char.ToUpper(iInput[0]), iInput.Substring(1));
    }

    public static string RemoveNGUIFormattingBalises(string text)
    {
        // Any bracketed run with at least one character is dropped: "[ff0000]Hi[-]" becomes "Hi",
        // but "[]" is kept.
        return Regex.Replace(text, "\\[[^\\]]+\\]", string.Empty);
    }
}
