using System.IO;
using System.Text;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using TALLALIA.Properties;

namespace TALLALIA
{
    /// <summary>
    /// The editor of a Papyrus script, in the font the user chose.
    /// </summary>
    public class PapyrusEditor : TextEditor
    {
        #region Constructors
        public PapyrusEditor()
        {
            FontFamily = new FontFamily(Settings.Default.UserFont);
            FontSize = Settings.Default.UserFontSize;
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
        #endregion Methods
    }
}
