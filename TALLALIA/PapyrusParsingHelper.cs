using System.Text.RegularExpressions;

namespace TALLALIA
{
    /// <summary>
    /// Finds the Papyrus statements that open a block. Papyrus is case-insensitive, so every
    /// pattern is too. Each method gives the 0-based line of the text where the statement stands,
    /// -1 when there is none.
    /// </summary>
    public static class PapyrusParsingHelper
    {
        #region Patterns
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        // "If x", but neither "ElseIf x" nor "EndIf".
        private static readonly Regex ConditionalPattern = new Regex(@"^\s*if\b", Options);
        private static readonly Regex WhilePattern = new Regex(@"^\s*while\b", Options);
        // "Function Name(", with an optional return type such as "Int" or "Form[]".
        private static readonly Regex FunctionPattern = new Regex(@"^\s*(\w+(\[\])?\s+)?function\s+\w+\s*\(", Options);
        private static readonly Regex EventPattern = new Regex(@"^\s*event\s+\w+\s*\(", Options);
        // "Int Property Foo" whose declaration, comment aside, says neither Auto nor AutoReadOnly.
        private static readonly Regex PropertyPattern = new Regex(@"^\s*\w+(\[\])?\s+property\s+\w+(?![^;]*\bauto(readonly)?\b)", Options);
        private static readonly Regex StatePattern = new Regex(@"^\s*(auto\s+)?state\s+\w+", Options);
        #endregion Patterns

        #region Methods
        public static bool IsConditionalStatement(string text, out int lineNumber)
        {
            return Find(ConditionalPattern, text, out lineNumber);
        }

        public static bool IsWhileStatement(string text, out int lineNumber)
        {
            return Find(WhilePattern, text, out lineNumber);
        }

        public static bool IsFunctionStatement(string text, out int lineNumber)
        {
            return Find(FunctionPattern, text, out lineNumber);
        }

        public static bool IsEventStatement(string text, out int lineNumber)
        {
            return Find(EventPattern, text, out lineNumber);
        }

        public static bool IsPropertyStatement(string text, out int lineNumber)
        {
            return Find(PropertyPattern, text, out lineNumber);
        }

        public static bool IsStateStatement(string text, out int lineNumber)
        {
            return Find(StatePattern, text, out lineNumber);
        }

        private static bool Find(Regex pattern, string text, out int lineNumber)
        {
            string[] lines = text.Split('\n');
            for (lineNumber = 0; lineNumber < lines.Length; lineNumber++)
            {
                if (pattern.IsMatch(lines[lineNumber]))
                    return true;
            }
            lineNumber = -1;
            return false;
        }
        #endregion Methods
    }
}
