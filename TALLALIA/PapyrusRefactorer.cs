/*
 * Text tools for Papyrus script editors: HTML escaping of editor text, building new script source
 * from a setup object, finding quoted string literals for translation, and whitespace-only
 * reindentation. CreateNewScript and GetAllStrings work with the editor and the shared
 * ScriptManager singleton, while ExportToHtml and Reindent only transform strings. The class holds
 * no state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AvalonDock.Layout;
using TALLALIA.Design;
using TALLALIA.Model;
using ICSharpCode.AvalonEdit.Document;

namespace TALLALIA
{
    public class PapyrusRefactorer
    {
        /// <summary>
        /// Export the current editor content to a HTML-escaped document
        /// </summary>
        public string ExportToHtml(PapyrusEditor editor)
        {
            // Each pair is applied to the result of the one before. So "&" goes first, or the "&"
            // in "&lt;" would become "&amp;lt;". Tabs become spaces before spaces become "&nbsp;",
            // so a tab ends up as four "&nbsp;".
            var replace = new Dictionary<string, string>
            {
                // Do not switch around. Replacing
                // > in < breaks the markup
                {"&", "&amp;"},
                {"\t", "    "},
                { "<", "&lt;"},
                { ">", "&gt;"},
                { "\"", "&quot;"},
                { " ", "&nbsp;" }
            };

            // Example: "a <b>" becomes "a&nbsp;&lt;b&gt;".
            return replace.Aggregate(editor.Text, (current, pair) => current.Replace(pair.Key, pair.Value));
        }

        /// <summary>
        /// Returns a new script given the input
        /// </summary>
        public Script CreateNewScript(NewScriptSetup setup)
        {
            // Builds the script source line by line: header, description, a blank line, then one
            // empty event block per chosen event.
            var builder = new StringBuilder();

            // With Name "Foo", BaseName "Bar" and Hidden set, the header reads "ScriptName Foo
            // Extends Bar Hidden".
            builder.AppendLine(String.Format("ScriptName {0} Extends {1}{2}{3}",
                setup.Name,
                setup.BaseName,
                setup.Hidden ? " Hidden" : string.Empty,
                setup.Conditionnal ? " Conditional" : string.Empty
                ));

            // The description is wrapped in braces, so an empty one still yields "{}".
            builder.AppendLine("{" + setup.Description + "}");
            builder.AppendLine();

            if (!string.IsNullOrEmpty(setup.BaseName))
            {
                // The base script is fetched from the shared ScriptManager and analyzed for
                // events, so its AllEvents list can supply the signatures.
                var script = Singleton<ScriptManager>.Instance.GetScript(setup.BaseName);
                script.Analyze(AnalyzeMode.Events, true);

                foreach (var ev in setup.Events)
                {
                    // First throws if a name in setup.Events has no matching event in the base
                    // script.
                    builder.AppendLine(script.AllEvents.First(x => x.Name == ev).Signature);
                    builder.AppendLine();
                    builder.AppendLine("EndEvent");
                    builder.AppendLine();
                }
            }

            // The generated text goes to ScriptManager, which returns the resulting Script.
            return Singleton<ScriptManager>.Instance.CreateNewScript(setup.Name, builder.ToString());
        } // end func

        public List<TranslationEntry> GetAllStrings(PapyrusEditor editor)
        {
            var translationEntries = new List<TranslationEntry>();

            foreach (var line in editor.Document.Lines)
            {
                // A line shorter than two characters cannot hold a pair of quotes.
                if (line.Length < 2)
                    continue;

                var text = editor.Document.GetText(line);

                var quoteCount = text.Count(x => x == '\"');
                // Lines with no quotes or an odd number of them are skipped, since quotes are
                // paired off in order.
                if (quoteCount == 0 || (quoteCount % 2) != 0)
                    continue;

                var trimmedText = text.TrimStart();
                // The line holds a quote here, so the trimmed text is never empty; a line whose
                // first non-blank character is ';' is skipped as a comment.
                if (trimmedText[0] == ';')
                    continue;

                var startOffset = 0;
                
                for (int pair = 0; pair < quoteCount / 2; pair++)
                {
                    // Each pass finds the next opening quote and the closing one after it. For a
                    // line at document offset 100 reading x = "ab", startOffset is 5 and endOffset
                    // is 7, giving a segment at 105 of length 2 that covers only the text between
                    // the quotes.
                    startOffset = text.IndexOf('\"', startOffset) + 1;
                    var endOffset = text.IndexOf('\"', startOffset);

                    // The tab title comes from the active content of the editor's parent layout,
                    // looked up at run time through dynamic.
                    var document = ((dynamic)editor.Parent).Layout.ActiveContent as LayoutDocument;
                    translationEntries.Add(new TranslationEntry(editor, document.Title, new TextSegment()
                    {
                        StartOffset = line.Offset + startOffset,
                        Length = line.Offset + endOffset - (line.Offset + startOffset)
                    }));

                    // The search resumes after the closing quote, so the next pass finds the next
                    // pair.
                    startOffset = endOffset + 1;
                }
            } // end loop

            return translationEntries;
        } // end function

        /// <summary>
        /// Clean up indenting whitespace characters to the specified text.
        /// Unlike the Reindent command it doesn't deal with actual text.
        /// </summary>
        public string Reindent(string text, bool spaceIndent)
        {
            // Lines are split on \n only. Trim then drops any trailing \r, and AppendLine writes
            // Environment.NewLine, so line endings come out normalized.
            var indentCharacter = spaceIndent ? ' ' : '\t';
            var currentIndent = 0;
            var stringBuilder = new StringBuilder();
            int lineNumber;
            var lines = text.Split('\n');

            for (var i = 0; i < lines.Length; i++)
            {
                var originalLine = lines[i];
                var trimmedLine = originalLine.Trim();

                // Blank lines and ';' comment lines get the current indent but never change it.
                if (string.IsNullOrEmpty(trimmedLine) || string.IsNullOrWhiteSpace(trimmedLine) || trimmedLine[0] == ';')
                {
                    stringBuilder.Append(indentCharacter, currentIndent);
                    stringBuilder.AppendLine(trimmedLine);
                    continue;
                }

                // Hit unindent tokens (token not at casing is considered valid ;) )
                if (trimmedLine.Equals("endif", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("endevent", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("endfunction", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("endstate", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("endproperty", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("endwhile", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                if (trimmedLine.Equals("else", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;
                // Closing words and else or elseif lower the indent before the line is written, so
                // they line up with the line that opened the block.
                if (trimmedLine.StartsWith("elseif", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent--;

                // Revert to negative indentation (user unindenting where he should not)
                if (currentIndent < 0)
                    currentIndent = 0;

                // With tab indent, the lines "If x", "Foo()", "EndIf" come out as "If x",
                // "\tFoo()", "EndIf", given that IsConditionalStatement accepts "If x".
                stringBuilder.Append(indentCharacter, currentIndent);
                stringBuilder.AppendLine(trimmedLine);

                // Hit indent tokens (token not at casing is considered valid ;) )
                if (trimmedLine.Equals("else", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent++;
                // else and elseif raise the indent again after being written, so their bodies sit
                // one level deeper than they do.
                if (trimmedLine.StartsWith("elseif", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent++;
                if (PapyrusParsingHelper.IsConditionalStatement(trimmedLine, out lineNumber))
                    currentIndent++;
                // A function line ending in "native" leaves the indent unchanged; the line number
                // from each check is discarded.
                if (PapyrusParsingHelper.IsFunctionStatement(trimmedLine, out lineNumber) && !trimmedLine.EndsWith("native", StringComparison.CurrentCultureIgnoreCase))
                    currentIndent++;
                if (PapyrusParsingHelper.IsEventStatement(trimmedLine, out lineNumber))
                    currentIndent++;
                if (PapyrusParsingHelper.IsPropertyStatement(trimmedLine, out lineNumber))
                    currentIndent++;
                if (PapyrusParsingHelper.IsStateStatement(trimmedLine, out lineNumber))
                    currentIndent++;
                if (PapyrusParsingHelper.IsWhileStatement(trimmedLine, out lineNumber))
                    currentIndent++;
            }

            // Every output line, the last one included, ends with a newline.
            return stringBuilder.ToString();
        } // end func
    } // end class
} // end namespace
