/*
 * Concatenates the string forms of a sequence's elements, putting the separator only between
 * neighbours.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;

public class Joiner
{
	private string separator;
	
	public Joiner(string separator)
	{
		this.separator = separator;
	}
	
	public string join<T>(IEnumerable<T> enumerable)
	{
		StringBuilder result = new StringBuilder();
		// With ", " and 1, 2, 3 this gives "1, 2, 3"; an empty sequence gives an empty string.
		var isFirst = true;
		foreach (var e in enumerable)
		{
			if (!isFirst) result.Append(separator);
			else isFirst = false;
			result.Append(e);
		}
		return result.ToString();
	}
}
