// Stand-in for the AvalonEdit library (ICSharpCode.AvalonEdit.Document), which NuGet does not serve
// here: written from TALLALIA's calls, with only the members it uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A range of the document's text.</summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>A range set by its start offset and its length.</summary>
    public class TextSegment : ISegment
    {
        public int StartOffset { get; set; }
        public int Length { get; set; }
        public int EndOffset { get { return StartOffset + Length; } }
        int ISegment.Offset { get { return StartOffset; } }
    }

    /// <summary>One line of the document, its line break left out.</summary>
    public class DocumentLine : ISegment
    {
        public DocumentLine(int lineNumber, int offset, int length)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
        }

        /// <summary>The line's number, counted from 1.</summary>
        public int LineNumber { get; private set; }
        public int Offset { get; private set; }
        public int Length { get; private set; }
        public int EndOffset { get { return Offset + Length; } }
    }

    /// <summary>How a replacement moves the offsets after it.</summary>
    public enum OffsetChangeMappingType
    {
        RemoveAndInsert
    }

    /// <summary>The text being edited; raises TextChanged on each change.</summary>
    public class TextDocument
    {
        private string _text = string.Empty;

        public event EventHandler TextChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The lines, split at \r\n, \n or \r.</summary>
        public IList<DocumentLine> Lines
        {
            get
            {
                var lines = new List<DocumentLine>();
                int start = 0;
                for (int i = 0; i < _text.Length; i++)
                {
                    if (_text[i] != '\r' && _text[i] != '\n')
                        continue;
                    lines.Add(new DocumentLine(lines.Count + 1, start, i - start));
                    if (_text[i] == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n')
                        i++;
                    start = i + 1;
                }
                lines.Add(new DocumentLine(lines.Count + 1, start, _text.Length - start));
                return lines;
            }
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            return Lines.First(line => offset <= line.EndOffset);
        }

        public string GetText(ISegment segment)
        {
            return _text.Substring(segment.Offset, segment.Length);
        }

        public void Replace(int offset, int length, string text, OffsetChangeMappingType offsetChangeMappingType)
        {
            Text = _text.Remove(offset, length).Insert(offset, text ?? string.Empty);
        }
    }
}
