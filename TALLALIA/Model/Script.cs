using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TALLALIA.Model
{
    /// <summary>
    /// A Papyrus source file. Analyze reads the file (with Encoding.Default, the code page Papyrus
    /// sources are written in) and fills the lists of the mode asked for; a missing file gives
    /// empty lists.
    /// </summary>
    public class Script
    {
        #region Patterns
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant;

        private static readonly Regex ScriptNamePattern = new Regex(@"^[ \t]*ScriptName[ \t]+\w+[ \t]+Extends[ \t]+(\w+)", Options);
        private static readonly Regex EventPattern = new Regex(@"^[ \t]*Event[ \t]+(\w+)[ \t]*\(([^)]*)\)", Options);
        private static readonly Regex FunctionPattern = new Regex(@"^[ \t]*(?:(\w+(?:\[\])?)[ \t]+)?Function[ \t]+(\w+)[ \t]*\(([^)]*)\)", Options);
        private static readonly Regex StatePattern = new Regex(@"^[ \t]*(Auto[ \t]+)?State[ \t]+(\w+)[ \t]*(;[^\r\n]*)?", Options);
        private static readonly Regex EndStatePattern = new Regex(@"^[ \t]*EndState\b", Options);
        private static readonly Regex ImportPattern = new Regex(@"^[ \t]*Import[ \t]+(\w+)", Options);
        // A {...} doc comment right after a declaration.
        private static readonly Regex DocCommentPattern = new Regex(@"\G[^\r\n{;]*(?:\r?\n[ \t]*)?\{([^}]*)\}", Options);
        private static readonly Regex ParameterPattern = new Regex(@"^\s*(\S+)\s+(\w+)\s*(?:=\s*(.*?))?\s*$", Options);
        #endregion Patterns

        #region Fields
        private readonly List<PapyrusEvent> _allEvents = new List<PapyrusEvent>();
        private readonly List<PapyrusEvent> _events = new List<PapyrusEvent>();
        private readonly string _fullPath;
        private readonly List<string> _imports = new List<string>();
        private readonly List<PapyrusState> _states = new List<PapyrusState>();
        private string _scriptName;
        #endregion Fields

        #region Constructors
        public Script(string fullPath)
        {
            _fullPath = fullPath;
            _scriptName = Path.GetFileNameWithoutExtension(fullPath);
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets full path of the source file
        /// </summary>
        public string FullPath
        {
            get { return _fullPath; }
        }

        /// <summary>
        /// Gets/sets name of script, the file name without extension unless set
        /// </summary>
        public string ScriptName
        {
            get { return _scriptName; }
            set { _scriptName = value; }
        }

        /// <summary>
        /// Gets the events declared in this script (AnalyzeMode.Events)
        /// </summary>
        public List<PapyrusEvent> Events
        {
            get { return _events; }
        }

        /// <summary>
        /// Gets the events of this script and, after a recursive analysis, those of the scripts it
        /// extends; an event declared again lower in the chain is listed once
        /// </summary>
        public List<PapyrusEvent> AllEvents
        {
            get { return _allEvents; }
        }

        /// <summary>
        /// Gets the states (AnalyzeMode.States): first the empty state, holding what stands outside
        /// any State block, then each State block with its functions and events
        /// </summary>
        public List<PapyrusState> States
        {
            get { return _states; }
        }

        /// <summary>
        /// Gets the imported script names (AnalyzeMode.Imports)
        /// </summary>
        public List<string> Imports
        {
            get { return _imports; }
        }
        #endregion Properties

        #region Methods
        public void Analyze(AnalyzeMode mode, bool recursive)
        {
            string text = File.Exists(_fullPath) ? File.ReadAllText(_fullPath, Encoding.Default) : String.Empty;

            switch (mode)
            {
                case AnalyzeMode.Events:
                    AnalyzeEvents(text, recursive);
                    break;
                case AnalyzeMode.States:
                    AnalyzeStates(text);
                    break;
                case AnalyzeMode.Imports:
                    _imports.Clear();
                    _imports.AddRange(ImportPattern.Matches(text).Cast<Match>().Select(m => m.Groups[1].Value));
                    break;
            }
        }

        private void AnalyzeEvents(string text, bool recursive)
        {
            _events.Clear();
            _events.AddRange(ReadEvents(text));
            _allEvents.Clear();
            _allEvents.AddRange(_events);

            Match extends = ScriptNamePattern.Match(text);
            if (recursive && extends.Success)
            {
                Script baseScript = ScriptManager.Instance.GetScript(extends.Groups[1].Value);
                baseScript.Analyze(AnalyzeMode.Events, true);
                _allEvents.AddRange(baseScript.AllEvents.Where(inherited =>
                    !_allEvents.Any(e => String.Equals(e.Name, inherited.Name, StringComparison.OrdinalIgnoreCase))));
            }
        }

        private void AnalyzeStates(string text)
        {
            _states.Clear();
            _states.Add(new PapyrusState(String.Empty, String.Empty) { StartOffset = 0, Length = text.Length });

            foreach (Match match in StatePattern.Matches(text))
            {
                int start = DeclarationOffset(match);
                Match end = EndStatePattern.Match(text, match.Index + match.Length);
                int endOffset = end.Success ? end.Index + end.Length : text.Length;
                _states.Add(new PapyrusState(match.Groups[2].Value, match.Groups[3].Value.Trim())
                {
                    Auto = match.Groups[1].Success,
                    StartOffset = start,
                    Length = endOffset - start
                });
            }

            foreach (PapyrusFunction function in ReadFunctions(text))
                StateAt(function.StartOffset).Functions.Add(function);
            foreach (PapyrusEvent @event in ReadEvents(text))
                StateAt(@event.StartOffset).Events.Add(@event);
        }

        /// <summary>
        /// The State block holding the offset, else the empty state.
        /// </summary>
        private PapyrusState StateAt(int offset)
        {
            return _states.Skip(1).Where(s => offset >= s.StartOffset && offset < s.EndOffset).DefaultIfEmpty(_states[0]).First();
        }

        private static IEnumerable<PapyrusEvent> ReadEvents(string text)
        {
            return EventPattern.Matches(text).Cast<Match>().Select(m =>
                new PapyrusEvent(m.Groups[1].Value, ReadDocComment(text, m), ReadParameters(m.Groups[2].Value))
                {
                    StartOffset = DeclarationOffset(m)
                });
        }

        private static IEnumerable<PapyrusFunction> ReadFunctions(string text)
        {
            return FunctionPattern.Matches(text).Cast<Match>().Select(m =>
                new PapyrusFunction(m.Groups[2].Value, m.Groups[1].Value, ReadDocComment(text, m), ReadParameters(m.Groups[3].Value))
                {
                    StartOffset = DeclarationOffset(m)
                });
        }

        /// <summary>
        /// Offset of the declaration's first word, past the indentation.
        /// </summary>
        private static int DeclarationOffset(Match match)
        {
            return match.Index + match.Value.Length - match.Value.TrimStart().Length;
        }

        private static string ReadDocComment(string text, Match declaration)
        {
            Match doc = DocCommentPattern.Match(text, declaration.Index + declaration.Length);
            return doc.Success ? doc.Groups[1].Value.Trim() : String.Empty;
        }

        /// <summary>
        /// "Form akSource, bool abFlag = false" gives two parameters, the second with a default.
        /// </summary>
        private static IEnumerable<PapyrusParameter> ReadParameters(string list)
        {
            return list.Split(',')
                .Select(p => ParameterPattern.Match(p.Replace("\\", " ")))
                .Where(m => m.Success)
                .Select(m => new PapyrusParameter(m.Groups[2].Value, m.Groups[1].Value, m.Groups[3].Value))
                .ToList();
        }
        #endregion Methods
    }
}
