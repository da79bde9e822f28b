// Stand-in for the AvalonEdit library (ICSharpCode.AvalonEdit.Editing), which NuGet does not serve
// here: written from TALLALIA's calls, with only the members it uses.
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The typing surface: a text box kept in step with its document both ways.
    /// </summary>
    public class TextArea : TextBox
    {
        private readonly TextDocument _document;
        private bool _syncing;

        public TextArea(TextDocument document)
        {
            _document = document;
            AcceptsReturn = true;
            AcceptsTab = true;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _document.TextChanged += (sender, e) => Sync(() => base.Text = _document.Text);
            TextChanged += (sender, e) => Sync(() => _document.Text = base.Text);
        }

        public TextDocument Document
        {
            get { return _document; }
        }

        /// <summary>Raised once typed text has gone into the document.</summary>
        public event TextCompositionEventHandler TextEntered;

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            TextEntered?.Invoke(this, e);
        }

        private void Sync(System.Action action)
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                action();
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
