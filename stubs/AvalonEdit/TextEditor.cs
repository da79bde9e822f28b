// Stand-in for the AvalonEdit library (ICSharpCode.AvalonEdit), which NuGet does not serve here:
// written from TALLALIA's calls, with only the members it uses.
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// The editor control: shows its TextArea, which edits the Document.
    /// </summary>
    public class TextEditor : ContentControl
    {
        private readonly TextArea _textArea;

        public TextEditor()
        {
            _textArea = new TextArea(new TextDocument());
            Content = _textArea;
        }

        public TextArea TextArea
        {
            get { return _textArea; }
        }

        public TextDocument Document
        {
            get { return _textArea.Document; }
        }

        public string Text
        {
            get { return Document.Text; }
            set { Document.Text = value; }
        }

        /// <summary>The caret, which Select leaves at the end of the selection.</summary>
        public int CaretOffset
        {
            get { return _textArea.SelectionLength > 0 ? _textArea.SelectionStart + _textArea.SelectionLength : _textArea.CaretIndex; }
            set { _textArea.CaretIndex = value; }
        }

        public void Select(int start, int length)
        {
            _textArea.Focus();
            _textArea.Select(start, length);
        }

        /// <summary>Scrolls the line (counted from 1) into view.</summary>
        public void ScrollToLine(int line)
        {
            _textArea.ScrollToLine(line - 1);
        }
    }
}
