/*
 * Checks PapyrusRefactorer.Reindent against a table of Papyrus lines with their expected depth,
 * plus three PapyrusParsingHelper checks. In the table, an Auto property, a native function and a
 * blank line open no block, while a property with a body and an if in any case do. ElseIf, Else
 * and the End lines step back one level, and a comment line takes its block's depth.
 */
using System;
using System.Linq;
using Xunit;

namespace TALLALIA.Tests
{
    public class PapyrusRefactorerTests
    {
        // Each line with the depth Reindent must give it.
        private static readonly Tuple<int, string>[] Lines =
        {
            Tuple.Create(0, "ScriptName Foo Extends Quest"),
            Tuple.Create(0, "Int Property Count = 0 Auto"),
            Tuple.Create(0, "Int Property Full"),
            Tuple.Create(1, "Int Function Get()"),
            Tuple.Create(2, "Return 1"),
            Tuple.Create(1, "EndFunction"),
            Tuple.Create(0, "EndProperty"),
            Tuple.Create(0, "Function Bar(int a) global native"),
            Tuple.Create(0, ""),
            Tuple.Create(0, "Auto State Waiting"),
            Tuple.Create(1, "Function Run()"),
            Tuple.Create(2, "if a"),
            Tuple.Create(3, "x = 1"),
            Tuple.Create(2, "ElseIf b"),
            Tuple.Create(3, "; a comment"),
            Tuple.Create(2, "Else"),
            Tuple.Create(3, "x = 3"),
            Tuple.Create(2, "EndIf"),
            Tuple.Create(2, "While x"),
            Tuple.Create(3, "x -= 1"),
            Tuple.Create(2, "EndWhile"),
            Tuple.Create(1, "EndFunction"),
            Tuple.Create(0, "EndState"),
        };

        [Theory]
        [InlineData(false, '\t')]
        [InlineData(true, ' ')]
        public void ReindentPutsEveryLineAtItsDepth(bool spaceIndent, char indent)
        {
            // Scrambled indentation in, one indent character a level out.
            string text = string.Join("\r\n", Lines.Select((l, i) => new string(i % 2 == 0 ? ' ' : '\t', i % 3) + l.Item2));

            string result = new PapyrusRefactorer().Reindent(text, spaceIndent);

            // Every output line, the last too, ends with Environment.NewLine, though the input has
            // \r\n only between lines.
            string expected = string.Concat(Lines.Select(l => new string(indent, l.Item1) + l.Item2 + Environment.NewLine));
            Assert.Equal(expected, result);
        }

        [Fact]
        public void ParsingHelperGivesTheLineOfTheStatement()
        {
            int line;
            // Lines count from zero and a comment line counts too: State Busy is on the third
            // line, so 2.
            Assert.True(PapyrusParsingHelper.IsStateStatement("; x\nint y\n  State Busy ; busy", out line));
            Assert.Equal(2, line);
            Assert.False(PapyrusParsingHelper.IsPropertyStatement("Float Property F = 1.0 AutoReadOnly Hidden", out line));
            // The line is -1 when no statement matches.
            Assert.Equal(-1, line);
            Assert.False(PapyrusParsingHelper.IsConditionalStatement("EndIf", out line));
        }
    }
}
