/*
 * Singleton that finds the game folder and loads the script event and function catalog. Initialize
 * first resolves the game path, then reads CustomData.xml from the executable's folder. The path
 * is taken from the SteamPath setting, else from Steam's registry entry plus
 * steamapps\common\skyrim, else from the parent of the executable's folder. SuggestGamePath
 * accepts only an existing directory, and SetGamePath derives the Data folder and raises
 * PropertyChanged for both paths. GamePathFound or GamePathNotFound then reports the outcome.
 * Dispose releases the held ScriptManager once.
 */
using TALLALIA.Design;
using TALLALIA.Model;
using TALLALIA.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;
using MessageBox = System.Windows.Forms.MessageBox;

namespace TALLALIA
{
    /// <summary>
    /// The CreationKit monitor (Singleton)
    /// </summary>
    public class Core : Singleton<Core>, INotifyPropertyChanged, IDisposable
    {
        #region Properties
        /// <summary>
        /// List of Events loaded from CustomData.xml
        /// </summary>
        public IEnumerable<PapyrusEvent> GlobalsEvents { get; private set; }

        /// <summary>
        ///     List of PapyrusFunction loaded from CustomData.xml
        /// </summary>
        public IEnumerable<PapyrusFunction> GlobalsFunctions { get; private set; }

        /// <summary>
        /// Read from the settings on every access rather than cached, so a changed setting shows up
        /// at once.
        /// </summary>
        public string PapyrusSourceExtension
        {
            get { return Settings.Default.PapyrusSourceExtension; }
        }

        /// <summary>
        /// Backed by the setting named PapyrusCompileExtension.
        /// </summary>
        public string PapyrusCompiledExtension
        {
            get { return Settings.Default.PapyrusCompileExtension; }
        }

        /// <summary>
        ///     Get game path
        /// </summary>
        public string GamePath
        {
            // Stays null until a path is accepted by SuggestGamePath.
            get { return _gamePath; }
        }

        /// <summary>
        ///     Get data path
        /// </summary>
        public string DataPath
        {
            // Always the Data subfolder of GamePath, set together with it in SetGamePath.
            get { return _dataPath; }
        }
        #endregion Properties

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///     Occurs when the game path has been found
        /// </summary>
        public event EventHandler GamePathFound;

        /// <summary>
        ///     Occurs when the game path is not found
        /// </summary>
        public event EventHandler GamePathNotFound;
        #endregion Events

        #region Fields
        private string _dataPath;
        private bool _disposed;
        private string _gamePath;
        private ScriptManager _scriptManager;
        #endregion Fields

        #region Destructors
        /// <summary>
        /// The finalizer passes false, so it only clears the field and sets the flag. It never
        /// calls into the ScriptManager.
        /// </summary>
        ~Core()
        {
            Dispose(false);
        }
        #endregion Destructors

        #region Methods
        /// <summary>
        ///     Releases all resources used by this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup is done, so the finalizer has nothing left to do and is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Suggests new game path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool SuggestGamePath(string path)
        {
            // Empty or null text is rejected before the disk is checked. An invalid path returns
            // false and leaves the current GamePath and DataPath unchanged.
            bool isValid = !String.IsNullOrEmpty(path) && Directory.Exists(path);
            if (isValid)
            {
                SetGamePath(path);
            }
            return isValid;
        }

        /// <summary>
        ///     Initializes the instance
        /// </summary>
        public override void Initialize()
        {
            // Path events fire before CustomData.xml is read, so their handlers run before
            // GlobalsEvents and GlobalsFunctions are set.
            ReadGamePathForRegistry();
            LoadCustomData();
        }

        private void SetGamePath(string gamePath)
        {
            _gamePath = gamePath;
            // For example, C:\Games\skyrim gives C:\Games\skyrim\Data.
            _dataPath = Path.Combine(gamePath, "Data");
            // Both names are raised, because one call changes both properties.
            OnPropertyChanged("GamePath");
            OnPropertyChanged("DataPath");
        }

        /// <summary>
        ///     Reads game path from registry
        /// </summary>
        public void ReadGamePathForRegistry()
        {
            // Read path from settings
            string steamPath = Settings.Default["SteamPath"] as string;
            // A saved path skips the registry and the fallback entirely. If that folder no longer
            // exists, GamePathNotFound is raised without trying the other sources.
            if (String.IsNullOrEmpty(steamPath))
            {
                // Read Steam path from registry and complete it to match with Skyrim path
                try
                {
                    // GetValue returns the String.Empty default when the value is absent and null
                    // when the key is absent. Either result leads to the executable folder
                    // fallback. Exceptions are logged and rethrown out of Initialize.
                    steamPath = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Valve\Steam", "SteamPath", String.Empty) as string;
                }
                catch (Exception exception)
                {
                    Debug.WriteLine(exception);
                    throw;
                }

                if (!String.IsNullOrEmpty(steamPath))
                {
                    // For example, c:/steam becomes c:\steam\steamapps\common\skyrim.
                    steamPath = steamPath.Replace('/', Path.DirectorySeparatorChar);
                    steamPath = Path.Combine(steamPath, @"steamapps", "common", "skyrim");
                }

                // Search Skyrim in parent directory of the executable
                if (String.IsNullOrEmpty(steamPath) || (!Directory.Exists(steamPath)))
                {
                    // Fallback when the program sits one level inside the game folder. For an
                    // executable in "...\skyrim\TALLALIA", this gives "...\skyrim".
                    steamPath = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).Parent.FullName;
                }
            }

            // A found path is written back to the SteamPath setting, so a later call uses it
            // directly.
            if (SuggestGamePath(steamPath))
            {
                Settings.Default["SteamPath"] = steamPath;
                // Both outcome events are raised with null event data.
                OnGamePathFound(null);
            }
            else
            {
                // Game path is invalid : send a notification
                OnGamePathNotFound(null);
            }
        }
        #endregion Methods

        #region Utils
        /// <summary>
        /// Raising an event with no subscribers does nothing.
        /// </summary>
        protected void RaiseEvent(EventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!_disposed)
            {
                // The ScriptManager is released only on an explicit Dispose, not from the
                // finalizer.
                if (disposing)
                {
                    // Free other state (managed objects).
                    if (_scriptManager != null)
                    {
                        _scriptManager.Dispose();
                    }
                }

                // Note disposing has been done.
                _scriptManager = null;
                _disposed = true;

            }
        }
        #endregion Utils

        private void LoadCustomData()
        {
            // Looked up beside the executable, not in the working directory.
            string file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CustomData.xml");
            
            if (!File.Exists(file))
            {
                // The message asks, in French, whether to continue without the file. Answering No
                // requests shutdown with exit code 1.
                if (MessageBox.Show("Le fichier CustomData.xml est introuvable ! Celui-ci n'empêchera pas TALLALIA de fonctionner, mais certaines fonctionnalités ne seront pas disponibles." + Environment.NewLine +
                                    "Êtes-sûr de vouloir utiliser TALLALIA ainsi ?", "TALLALIA", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                    DialogResult.No)
                {
                    App.Current.Shutdown(1);
                }

                // With either answer the method sets empty sequences and returns. Callers
                // therefore get empty lists rather than null when the file is missing.
                GlobalsEvents = Enumerable.Empty<PapyrusEvent>();
                GlobalsFunctions = Enumerable.Empty<PapyrusFunction>();
                return;
            }

            try
            {
                // The stream is closed once Load has read the whole tree. The queries below work
                // on that tree, not on the stream.
                using (Stream stream = File.OpenRead(file))
                {
                    XElement xml = XElement.Load(stream);

                    // These are deferred LINQ queries, so every enumeration builds new
                    // PapyrusEvent objects. A missing Events element throws here. A missing Name,
                    // Description or Arguments inside an entry throws only when the sequence is
                    // enumerated, outside this try. A missing DefaultValue becomes an empty
                    // string.
                    GlobalsEvents =
                        from x in xml.Element("Events").Elements("Event")
                        let name = x.Attribute("Name").Value.Trim()
                        let description = x.Element("Description").Value.Trim()
                        let parameters =
                            from d in x.Element("Arguments").Elements("Argument")
                            let pname = d.Attribute("Name").Value.Trim()
                            let type = d.Attribute("Type").Value.Trim()
                            let defaultValue =
                                (d.Attribute("DefaultValue") != null) ? d.Attribute("DefaultValue").Value.Trim() : String.Empty
                            select new PapyrusParameter(pname, type, defaultValue)
                        select new PapyrusEvent(name, description, parameters);

                    // Same shape as the events, except that ReturnType is optional and becomes an
                    // empty string when absent.
                    GlobalsFunctions =
                        from x in xml.Element("Functions").Elements("Function")
                        let name = x.Attribute("Name").Value.Trim()
                        let returnType =
                            (x.Attribute("ReturnType") != null) ? x.Attribute("ReturnType").Value.Trim() : String.Empty
                        let description = x.Element("Description").Value.Trim()
                        let parameters =
                            from d in x.Element("Arguments").Elements("Argument")
                            let pname = d.Attribute("Name").Value.Trim()
                            let type = d.Attribute("Type").Value.Trim()
                            let defaultValue =
                                (d.Attribute("DefaultValue") != null) ? d.Attribute("DefaultValue").Value.Trim() : String.Empty
                            select new PapyrusParameter(pname, type, defaultValue)
                        select new PapyrusFunction(name, returnType, description, parameters);
                }
            }
            catch (Exception exception)
            {
                // Any open or parse error is passed on to the caller of Initialize.
                throw exception;
            }

        }

        protected void OnGamePathFound(EventArgs e)
        {
            // Goes through RaiseEvent, so it is harmless when nothing is subscribed.
            RaiseEvent(GamePathFound, e);
        }

        protected void OnGamePathNotFound(EventArgs e)
        {
            RaiseEvent(GamePathNotFound, e);
        }
    }
}
