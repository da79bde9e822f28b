using System.Text;
using ICSharpCode.AvalonEdit;

namespace TALLALIA
{
    /// <summary>
    /// The editor of a Papyrus script.
    /// </summary>
    public class PapyrusEditor : TextEditor
    {
        #region Properties
        /// <summary>
        /// The code page Papyrus sources are written in; scripts are read and written with it.
        /// </summary>
        public static Encoding PapyrusEncoding
        {
            get { return Encoding.Default; }
        }
        #endregion Properties
    }
}
