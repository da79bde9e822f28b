using ICSharpCode.AvalonEdit.Document;

namespace TALLALIA
{
    /// <summary>
    /// A string found in an editor's script: the editor, its document's title, the segment between
    /// the quotes and the text it covers.
    /// </summary>
    public class TranslationEntry
    {
        #region Fields
        private readonly string _documentTitle;
        private readonly PapyrusEditor _editor;
        private readonly TextSegment _segment;
        private readonly string _text;
        #endregion Fields

        #region Constructors
        public TranslationEntry(PapyrusEditor editor, string documentTitle, TextSegment segment)
        {
            _editor = editor;
            _documentTitle = documentTitle;
            _segment = segment;
            _text = editor.Document.GetText(segment);
        }
        #endregion Constructors

        #region Properties
        public PapyrusEditor Editor
        {
            get { return _editor; }
        }

        public string DocumentTitle
        {
            get { return _documentTitle; }
        }

        public TextSegment Segment
        {
            get { return _segment; }
        }

        public string Text
        {
            get { return _text; }
        }
        #endregion Properties
    }
}
