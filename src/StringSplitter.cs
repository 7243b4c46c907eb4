/*
 * Splits text on a regular-expression separator and maps each piece through a parser, lazily, as
 * the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class StringSplitter
{
	private string separator;
	
	public StringSplitter(string separator)
	{
		this.separator = separator;
	}
	
	public IEnumerable<T> split<T>(string text, Func<string, T> elementParser)
	{
		// Null or empty text yields no elements rather than a single empty one.
		if (string.IsNullOrEmpty(text))
		{
			yield break;
		}
		
		var tokens = Regex.Split(text, separator);
		foreach (var token in tokens)
		{
			yield return elementParser(token);
		}
	}
}
