// Stand-in for the AvalonEdit library (ICSharpCode.AvalonEdit.CodeCompletion), which NuGet does not
// serve here: written from TALLALIA's calls, with only the members it uses.
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>An entry of the completion list.</summary>
    public interface ICompletionData
    {
        ImageSource Image { get; }
        string Text { get; }
        object Content { get; }
        object Description { get; }
        double Priority { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }
}

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>The entries a completion window offers.</summary>
    public class CompletionList
    {
        private readonly List<ICompletionData> _completionData = new List<ICompletionData>();

        public IList<ICompletionData> CompletionData
        {
            get { return _completionData; }
        }
    }

    /// <summary>
    /// A list under the caret of the entries that start with the word typed since StartOffset.
    /// Up and Down choose, Enter, Tab or a double-click completes, Escape closes; the focus stays
    /// in the text area.
    /// </summary>
    public class CompletionWindow
    {
        private readonly CompletionList _completionList = new CompletionList();
        private readonly ListBox _list = new ListBox { MaxHeight = 200, MinWidth = 150 };
        private readonly Popup _popup;
        private readonly TextArea _textArea;

        public CompletionWindow(TextArea textArea)
        {
            _textArea = textArea;
            _popup = new Popup { Child = _list, PlacementTarget = textArea, Placement = PlacementMode.Bottom };
            _list.MouseDoubleClick += (sender, e) => Complete();
        }

        public event EventHandler Closed;

        public CompletionList CompletionList
        {
            get { return _completionList; }
        }

        public int StartOffset { get; set; }

        public void Show()
        {
            _popup.PlacementRectangle = _textArea.GetRectFromCharacterIndex(_textArea.CaretIndex);
            _textArea.PreviewKeyDown += OnKeyDown;
            _textArea.TextChanged += OnTextChanged;
            _textArea.LostKeyboardFocus += OnLostFocus;
            Filter();
        }

        public void Close()
        {
            _popup.IsOpen = false;
            _textArea.PreviewKeyDown -= OnKeyDown;
            _textArea.TextChanged -= OnTextChanged;
            _textArea.LostKeyboardFocus -= OnLostFocus;
            Closed?.Invoke(this, EventArgs.Empty);
        }

        private void Filter()
        {
            int length = _textArea.CaretIndex - StartOffset;
            string word = length > 0 ? _textArea.Document.Text.Substring(StartOffset, length) : null;
            // Going back to StartOffset closes the window here; AvalonEdit's window, unless
            // CloseWhenCaretAtBeginning is set, stays open and lists every entry.
            if (word == null || !word.All(c => char.IsLetterOrDigit(c) || c == '_'))
            {
                Close();
                return;
            }
            // Only entries that start with the word are kept; AvalonEdit's list, with filtering
            // on, also keeps entries that contain the word or match its capitals.
            _list.ItemsSource = _completionList.CompletionData
                .Where(data => data.Text.StartsWith(word, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(data => data.Priority)
                .Select(data => new ListBoxItem { Content = data.Content, ToolTip = data.Description, Tag = data })
                .ToList();
            _list.SelectedIndex = 0;
            _popup.IsOpen = _list.Items.Count > 0;
        }

        private void Complete()
        {
            var selected = _list.SelectedItem as ListBoxItem;
            var segment = new TextSegment { StartOffset = StartOffset, Length = _textArea.CaretIndex - StartOffset };
            Close();
            if (selected != null)
            {
                ((ICompletionData)selected.Tag).Complete(_textArea, segment, EventArgs.Empty);
                _textArea.CaretIndex = StartOffset + ((ICompletionData)selected.Tag).Text.Length;
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Filter();
        }

        private void OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Close();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!_popup.IsOpen)
                return;
            // Only Up, Down, Enter, Tab and Escape are handled here; AvalonEdit's completion list
            // also moves its selection with PageUp, PageDown, Home and End.
            if (e.Key == Key.Down || e.Key == Key.Up)
                _list.SelectedIndex = Math.Max(0, Math.Min(_list.Items.Count - 1, _list.SelectedIndex + (e.Key == Key.Down ? 1 : -1)));
            else if (e.Key == Key.Enter || e.Key == Key.Tab)
                Complete();
            else if (e.Key == Key.Escape)
                Close();
            else
                return;
            e.Handled = true;
        }
    }
}
