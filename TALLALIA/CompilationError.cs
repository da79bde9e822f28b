/*
 * Holds one compiler diagnostic as filled in by CompilationErrorFactory: where it occurred, the
 * compiler's own text, and a message and hint that may be localized. Two setters normalize their
 * input, and the rest store values as given.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using TALLALIA.Design;

namespace TALLALIA
{
	public class CompilationError
	{
		#region Fields & Properties

		protected int _column;
		protected string _hint;
		protected string _message;
		protected string _rawMessage;
		protected int _row;
		protected string _scriptName;

		public string ScriptName
		{
			get { return _scriptName; }
			set
			{
				// A .psc path is cut to its bare file name, e.g. "C:\src\Foo.psc" gives "Foo".
				// With no separator, s is -1 and the whole name minus its extension is kept.
				if (value.EndsWith(".psc", StringComparison.InvariantCultureIgnoreCase) == true)
				{
					int s = value.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
					value =  value.Substring(s + 1, value.Length - s - 4 - 1);
				}
				_scriptName = value;
			}
		}
		public string RawMessage
		{
			get { return _rawMessage; }
			set { _rawMessage = value.TrimEnd(); }
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}
		public int Column
		{
			get { return _column; }
			set { _column = value; }
		}

		public string Hint
		{
			get { return _hint; }
			set { _hint = value; }
		}

		#endregion
	}
}
