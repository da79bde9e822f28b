using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using TALLALIA.Model;
using TALLALIA.Properties;

namespace TALLALIA
{
    /// <summary>
    /// The editor of a Papyrus script, in the font the user chose.
    /// </summary>
    public class PapyrusEditor : TextEditor
    {
        #region Fields
        private CompletionWindow _completionWindow;
        #endregion Fields

        #region Constructors
        public PapyrusEditor()
        {
            FontFamily = new FontFamily(Settings.Default.UserFont);
            FontSize = Settings.Default.UserFontSize;
            TextArea.TextEntered += OnTextEntered;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The code page Papyrus sources are written in; scripts are read and written with it.
        /// </summary>
        public static Encoding PapyrusEncoding
        {
            get { return Encoding.Default; }
        }

        /// <summary>
        /// Gets the path of the script file the editor shows
        /// </summary>
        public string FilePath { get; private set; }
        #endregion Properties

        #region Methods
        public void Load(string filePath)
        {
            FilePath = filePath;
            Text = File.ReadAllText(filePath, PapyrusEncoding);
        }

        public void Save()
        {
            File.WriteAllText(FilePath, Text, PapyrusEncoding);
        }

        /// <summary>
        /// The first letter of a word opens the completion list: the AutocompleteWords setting and
        /// the global functions and events, each with its description.
        /// </summary>
        private void OnTextEntered(object sender, TextCompositionEventArgs e)
        {
            int start = CaretOffset - 1;
            if (_completionWindow != null || e.Text.Length != 1 || !char.IsLetter(e.Text[0]) ||
                (start > 0 && (char.IsLetterOrDigit(Text[start - 1]) || Text[start - 1] == '_')))
                return;

            _completionWindow = new CompletionWindow(TextArea) { StartOffset = start };
            IList<ICompletionData> data = _completionWindow.CompletionList.CompletionData;
            foreach (string word in Settings.Default.AutocompleteWords)
                data.Add(new PapyrusCompletionData(word));
            foreach (PapyrusFunction function in Core.Instance.GlobalsFunctions)
                data.Add(new PapyrusCompletionData(function.Name) { Description = function.Description });
            foreach (PapyrusEvent @event in Core.Instance.GlobalsEvents)
                data.Add(new PapyrusCompletionData(@event.Name) { Description = @event.Description });
            _completionWindow.Closed += (s, args) => _completionWindow = null;
            _completionWindow.Show();
        }
        #endregion Methods
    }
}
