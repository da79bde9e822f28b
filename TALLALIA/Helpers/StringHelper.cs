/*
 * String helpers that split a line at its leading indentation and at its first ';'.
 */
using System;
using System.Linq;
using System.Text;

namespace TALLALIA.Helpers
{
	public static class StringHelper
	{
		#region Methods

		public static string GetLeadingWhitespace(string input)
		{
			if (string.IsNullOrEmpty(input))
				return string.Empty;
			StringBuilder builder = new StringBuilder();
			int i = 0;
			char c;
			// Collects characters up to the first non-whitespace one, e.g. "  \tx" gives "  \t".
			// An all-whitespace string is returned whole.
			do
			{
				c = input[i];
				if (char.IsWhiteSpace(c))
					builder.Append(c);
				i++;
			} while(char.IsWhiteSpace(c) && i < input.Length);

			return builder.ToString();
		}

		public static bool ParseComment(string input, out string statement, out string comment)
		{
			// Returns true only when a ';' is present and the first character isn't ';'. E.g. "
			// ;x" gives statement " " and true, because its first character is a space.
			if (string.IsNullOrEmpty(input) || string.IsNullOrWhiteSpace(input) == true)
			{
				statement = string.Empty;
				comment = string.Empty;
				return false;
			}
			else if (input.Contains(';') == false)
			{
				statement = input;
				comment = string.Empty;
				return false;
			}
			else if (input[0] == ';')
			{
				statement = string.Empty;
				comment = input;
				return false;
			}
			else
			{
                // E.g. "a ; b ; c" gives statement "a " and comment " b ; c". The first ';' itself is dropped.
                string[] values = input.Split(new[] { ';' }, 2);
                statement = values[0];
                comment = values[1];
				return true;
			}
		}

		#endregion

	}
}
