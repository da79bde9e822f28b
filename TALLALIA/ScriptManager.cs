/*
 * Keeps an observable dictionary of Script objects keyed by upper-cased script name, filled from
 * the Source folder and each DLC subfolder on a background thread started by Initialize. When that
 * load ends, a FileSystemWatcher on Source keeps the dictionary in step with files created,
 * renamed or deleted there. Scripts are also created, deleted and looked up on demand, and a
 * lookup that misses loads the file into the dictionary. Backups of source files go into one zip
 * archive under Source, each entry named with the save time so GetBackupList can parse it back and
 * Restore can write it over the current file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using TALLALIA.Collections;
using TALLALIA.Design;
using TALLALIA.Model;
using TALLALIA.Properties;
using Ionic.Zip;
using Path = System.IO.Path;

namespace TALLALIA
{
    public class ScriptManager : Singleton<ScriptManager>, IDisposable
    {
        private bool _disposed;
        private FileSystemWatcher _fileSystemWatcher;
        /// <summary>
        /// Keys are upper-cased script names; GetScriptFromList and Add use the key exactly as
        /// passed, so callers must upper-case first.
        /// </summary>
        private ObservableDictionary<string, Script> _scripts;
        /// <summary>
        /// Set at the end of Initialize, after the background load has started; the backup methods
        /// rely on it being set.
        /// </summary>
        private string _backupOutputArchive;

        public override void Initialize()
        {
            _scripts = new ObservableDictionary<string, Script>();
            // Returns at once, and the dictionary fills on a pool thread, so it may still be empty
            // or partial right after Initialize.
            LoadAllScriptsAsync();
            _backupOutputArchive = Path.Combine(ScriptPath, "Source", "TALLALIA_Backup.zip");
        }

        ~ScriptManager()
        {
            Dispose(false);
        }

        public ObservableDictionary<string, Script> Scripts
        {
            get { return _scripts; }
        }

        public string ScriptPath
        {
            // Recomputed on every read from Core's data path as <DataPath>\Scripts; source files
            // sit in its Source subfolder and compiled files directly in it.
            get { return Path.Combine(Core.Instance.DataPath, "Scripts"); }
        }

        public ICollection<Script> ScriptsOnly
        {
            get { return _scripts.Values; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the watcher, so the finalizer would only repeat
            // the work and is suppressed.
            GC.SuppressFinalize(this);
        }

        #endregion

        private Script GetScriptFromList(string name)
        {
            // Case-sensitive: callers pass the upper-cased key.
            return _scripts.ContainsKey(name) ? _scripts[name] : null;
        }

        /// <summary>
        /// Looks the name up upper-cased, as LoadScript stores it, so any casing finds the kept
        /// Script.
        /// </summary>
        public Script GetScript(string name)
        {
            var script = GetScriptFromList(name.ToUpperInvariant());
            // A miss falls through to LoadScript, so a name not in the dictionary still yields a
            // new Script built from its Source path.
            return script ?? LoadScript(name);
        }

        public void Add(string name, Script script)
        {
            // Locked, so the watcher's thread and LoadScript can't both add the same name.
            lock (SyncRoot)
            {
                var s = GetScriptFromList(name);

                if (s == null)
                {
                    _scripts.Add(name, script);
                }
            }
        }

        public Script LoadScript(string name)
        {
            var fullpath = GetFullPath(name);

            var script = new Script(fullpath) {ScriptName = name};

            var nameup = name.ToUpperInvariant();
            // When the name already exists the new Script is returned without being stored, so it
            // is a separate instance from any kept one.
            if (!Exists(nameup))
            {
                Add(nameup, script);
            }

            return script;
        }

        internal string GetFullPath(string name)
        {
            // For example name "Foo" gives <ScriptPath>\Source\Foo followed by the Papyrus source
            // extension from Core.
            return Path.Combine(ScriptPath, @"Source", name + Core.Instance.PapyrusSourceExtension);
        }

        public Script CreateNewScript(string scriptName, string content)
        {
            var fullpath = GetFullPath(scriptName);
            // Overwrites any file already at that path.
            File.WriteAllText(fullpath, content, PapyrusEditor.PapyrusEncoding);

            string s = scriptName.ToUpperInvariant();

            // The old entry is removed first because Add keeps an existing key, and LoadScript
            // would otherwise leave the stale Script in the dictionary.
            var scriptFromList = GetScriptFromList(s);
            if (scriptFromList != null)
            {
                _scripts.Remove(s);
            }

            return LoadScript(scriptName);
        }


        public void DeleteScript(string scriptName)
        {
            // The compiled file in ScriptPath itself, not in Source, is removed first, so it goes
            // even if the source file is missing.
            CleanScript(scriptName);
            var fullpath = GetFullPath(scriptName);

            try
            {
                if (File.Exists(fullpath))
                {
                    File.Delete(fullpath);
                    // The entry is dropped only when a source file was actually deleted here.
                    _scripts.Remove(scriptName.ToUpperInvariant());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                throw;
            }
        }

        public void CleanScript(string scriptName)
        {
            var compiled = Path.Combine(ScriptPath, scriptName + Core.Instance.PapyrusCompiledExtension);
            if (File.Exists(compiled))
            {
                File.Delete(compiled);
            }
        }

        public void LoadAllScriptsAsync()
        {
            // BeginInvoke runs LoadAllScripts on a thread-pool thread and calls LoadAllScriptsEnd
            // there when it is done.
            var beginInvoke = new MethodInvoker(LoadAllScripts);
            beginInvoke.BeginInvoke(LoadAllScriptsEnd, null);
        }

        private void LoadAllScriptsEnd(IAsyncResult ar)
        {
            // EndInvoke rethrows what the load threw; it is traced, as the list stays partial.
            try
            {
                ((MethodInvoker)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            // IsCompleted is already true inside the completion callback, so the watcher starts
            // even after a failed load.
            if (ar.IsCompleted)
            {
                InitFileWatcher();
            }
        }

        private void InitFileWatcher()
        {
            // Guards against a later LoadAllScriptsAsync attaching a second watcher.
            if(_fileSystemWatcher != null) return;

            _fileSystemWatcher = new FileSystemWatcher();
            _fileSystemWatcher.Changed += FileSystemWatcherOnChanged;
            _fileSystemWatcher.Created += FileSystemWatcherOnCreated;
            _fileSystemWatcher.Renamed += FileSystemWatcherOnRenamed;
            _fileSystemWatcher.Deleted += FileSystemWatcherOnDeleted;
            // Only file-name changes are reported, which covers creation, deletion and renaming;
            // IncludeSubdirectories keeps its default of false, so DLC subfolders are not watched.
            _fileSystemWatcher.NotifyFilter = NotifyFilters.FileName;
            _fileSystemWatcher.Filter = '*' + Core.Instance.PapyrusSourceExtension;
            _fileSystemWatcher.Path = Path.Combine(ScriptManager.Instance.ScriptPath, "Source");
            _fileSystemWatcher.EnableRaisingEvents = true;
        }

        public bool Exists(string name)
        {
            // The dictionary is checked with the upper-cased key, while the folder search uses
            // name as given, as a literal pattern in Source.
            if (_scripts.ContainsKey(name.ToUpperInvariant())) return true;
            var files = Directory.GetFiles(Path.Combine(ScriptManager.Instance.ScriptPath, "Source"), name);
            return files != null && files.Length > 0;
        }

        public void LoadAllScripts()
        {
            // A reload starts from an empty dictionary, so entries added earlier, including those
            // from CreateNewScript, are dropped and rebuilt from disk.
            if (_scripts.Count > 0)
            {
                _scripts.Clear();
            }

            
            var directory = Path.Combine(ScriptManager.Instance.ScriptPath, "Source");
            LoadAllScriptsFrom(directory);

            // Each DLC name in settings is a subfolder of Source, and LoadAllScriptsFrom skips any
            // that do not exist.
            foreach (var s in Settings.Default.DLCList)
            {
                directory = Path.Combine(ScriptManager.Instance.ScriptPath, "Source", s);
                LoadAllScriptsFrom(directory);
            }
        }

        public void LoadAllScriptsFrom(string directory)
        {
            if (!Directory.Exists(directory)) return;
            var files = Directory.GetFiles(directory, "*" + Core.Instance.PapyrusSourceExtension);

            foreach (var file in files)
            {
                var script = new Script(file);
                // Add keeps the first entry for each key, so a script in Source wins over a
                // same-named one in a DLC folder, and earlier DLC folders win over later ones.
                ScriptManager.Instance.Add(script.ScriptName.ToUpperInvariant(), script);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_fileSystemWatcher != null)
                    {
                        _fileSystemWatcher.Dispose();
                    }
                }

                // Cleared even on the finalizer path, where the watcher object itself is not
                // touched.
                _fileSystemWatcher = null;
                _disposed = true;
            }
        }

        public void BackupScript(Script script, string comment)
        {
            // Reopens the existing archive or starts a new one, so all backups collect in that one
            // file.
            using (var zip = File.Exists(_backupOutputArchive) ? ZipFile.Read(_backupOutputArchive) : new ZipFile())
            {
                var zipEntry = zip.AddFile(Path.Combine(ScriptPath, "Source", script.ScriptName + Settings.Default.PapyrusSourceExtension));
                zipEntry.Comment = comment;
                var now = DateTime.Now;
                // The entry is renamed with a timestamp, so repeated backups of one script stay as
                // separate entries. '/' is replaced because zip names treat it as a folder separator.
                // The date and the 24-hour HH:mm time are written in the invariant culture, so they read
                // back whatever language the program was switched to. The second is joined with '_' so
                // GetBackupList can turn it back into a time; for example "14:07" plus second 9 becomes
                // "14_07_9".
                zipEntry.FileName = String.Format("[{0}|{1}_{2}|{3}] {4}.psc", now.ToString("d", CultureInfo.InvariantCulture).Replace('/', '_'), now.ToString("HH:mm", CultureInfo.InvariantCulture).Replace(':', '_'), now.Second, now.Millisecond, script.ScriptName);
                zip.Save(_backupOutputArchive);
            }
        }

        public BackupEntry[] GetBackupList(Script script)
        {
            BackupEntry[] backupEntries;
            // Only entries whose name ends in "] " plus this script's name and extension are
            // taken, so "Foo" does not pick up backups of "MyFoo". The entries are not sorted
            // here.
            using(var zip = ZipFile.Read(_backupOutputArchive))
            {
                // Parsing reverses the name layout: "14_07_9" becomes "14:07:9", and the part
                // after the last '|' is added as milliseconds. Dates are parsed in the invariant
                // culture they were written in.
                backupEntries = (from x in zip.AsEnumerable()
                                 where x.FileName.EndsWith("] " + script.ScriptName + Settings.Default.PapyrusSourceExtension)
                                 let firstPipe = x.FileName.IndexOf('|')
                                 let lastPipe = x.FileName.LastIndexOf('|')
                                 let dateSegment = x.FileName.Substring(1, firstPipe - 1).Replace('_', '/')
                                 let timeSegment = x.FileName.Substring(firstPipe + 1, lastPipe - firstPipe - 1).Replace('_', ':')
                                 let milliSeconds = double.Parse(x.FileName.Substring(lastPipe + 1, x.FileName.IndexOf(']') - lastPipe - 1))
                                 let date = DateTime.Parse(dateSegment + ' ' + timeSegment, CultureInfo.InvariantCulture)
                                 select new BackupEntry(x.FileName, script.ScriptName, x.Comment, date.AddMilliseconds(milliSeconds))).ToArray();
            }
            return backupEntries;
        }

        public void Restore(BackupEntry entry)
        {
            using(var zip = ZipFile.Read(_backupOutputArchive))
            {
                // Found by the exact entry name that GetBackupList stored in ZipEntry; if no entry
                // has that name, nothing is written.
                var zipEntry = zip.AsEnumerable().Where(x => x.FileName == entry.ZipEntry).FirstOrDefault();
                if (zipEntry != null)
                {
                    var extractFilename = Path.Combine(ScriptPath, "Source", entry.File + Settings.Default.PapyrusSourceExtension);
                    // The current source is moved aside to a .old file first, so the catch below
                    // can put it back if extraction fails.
                    if (File.Exists(extractFilename))
                        File.Move(extractFilename, extractFilename + ".old");
                    try {
                    using (var stream = File.Create(extractFilename))
                    {
                        zipEntry.Extract(stream);
                    }
                    // The .old copy is removed only once the new file exists.
                    if (File.Exists(extractFilename))
                        File.Delete(extractFilename + ".old");
                    }
                    catch (Exception ex)
                    {
                        // The half-written file goes, and the moved-aside source, if any, comes back.
                        File.Delete(extractFilename);
                        if (File.Exists(extractFilename + ".old"))
                            File.Move(extractFilename + ".old", extractFilename);
                        throw ex;
                    }
                }
            }
        }


        #region File I/O

        private void FileSystemWatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            
        }

        /// <summary>
        /// Watcher events arrive on a thread-pool thread, so the dictionary is changed off the UI
        /// thread. The key is the upper-cased file name without its extension, as LoadScript keys
        /// it.
        /// </summary>
        private void FileSystemWatcherOnDeleted(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            string name = Path.GetFileNameWithoutExtension(fileSystemEventArgs.Name);
            if (!string.IsNullOrEmpty(name))
            {
                _scripts.Remove(name.ToUpperInvariant());
            }
        }

        private void FileSystemWatcherOnRenamed(object sender, RenamedEventArgs renamedEventArgs)
        {
            string oldName = Path.GetFileNameWithoutExtension(renamedEventArgs.OldName);
            string newName = Path.GetFileNameWithoutExtension(renamedEventArgs.Name);

            // A rename is handled as a removal of the old key plus an add under the new name, with
            // a fresh Script for the new full path.
            if (!string.IsNullOrEmpty(oldName) && !string.IsNullOrEmpty(newName))
            {
                _scripts.Remove(oldName.ToUpperInvariant());
                Add(newName.ToUpperInvariant(), new Script(renamedEventArgs.FullPath));
            }
        }

        private void FileSystemWatcherOnCreated(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            string name = Path.GetFileNameWithoutExtension(fileSystemEventArgs.Name);
            if (!string.IsNullOrEmpty(name))
            {
                // Add keeps an entry already there, such as the one CreateNewScript has just made.
                Add(name.ToUpperInvariant(), new Script(fileSystemEventArgs.FullPath));
            }
        }

        #endregion
    }
    public struct BackupEntry
    {
        readonly string _zipEntry;
        readonly string _file;
        readonly DateTime _dateTime;
        readonly string _comment;

        public BackupEntry(string zipEntry, string file, string comment, DateTime dateTime)
        {
            _file = file;
            _comment = comment;
            _dateTime = dateTime;
            _zipEntry = zipEntry;
        }

        public string ZipEntry
        {
            get { return _zipEntry; }
        }

        public string File
        {
            get { return _file; }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
        }

        public string Comment
        {
            get { return _comment; }
        }
    }

    
}
