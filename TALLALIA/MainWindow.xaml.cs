/*
 * Main window that wires the script browser, the docked Papyrus editors, the outline, the
 * compiler, the backups and the dialogs together. Script list changes, trace messages,
 * command-line arguments and compiler results arrive on other threads and are passed to the UI
 * through Dispatcher.BeginInvoke. Menu actions from the browser and from the document tabs meet in
 * DoAction, which chooses what to do from the clicked item's Tag. The outline is rebuilt from the
 * script file on disk, so it reflects what was last saved, not unsaved editor text.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using AvalonDock.Layout;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.Win32;
using TALLALIA.Converter;
using TALLALIA.Model;
using TALLALIA.Properties;

namespace TALLALIA
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: joins the script browser, the documents, the compiler,
    /// the backups and the dialogs. Services raise their events off the UI thread, so each handler
    /// goes through the Dispatcher.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields
        /// <summary>
        /// Bound to errorList in the constructor and only changed on the UI thread, because it is
        /// an ObservableCollection feeding a control.
        /// </summary>
        private readonly ObservableCollection<CompilationError> _errors = new ObservableCollection<CompilationError>();
        private readonly ImportValidityToColorConverter _importColor = new ImportValidityToColorConverter();
        private readonly PapyrusRefactorer _refactorer = new PapyrusRefactorer();
        /// <summary>
        /// 0 or 1; set through Interlocked so only one browser refresh is queued at a time.
        /// </summary>
        private int _browserRefreshPending;
        /// <summary>
        /// Created on first search and kept, so its TextSearched handler is hooked only once.
        /// </summary>
        private SearchWindow _searchWindow;
        #endregion Fields

        #region Constructors
        public MainWindow()
        {
            InitializeComponent();
            errorList.ItemsSource = _errors;
            compilerBar.DataContext = CompilerService.Instance;

            // The map raises on worker threads; RefreshBrowserLater only queues work on the
            // Dispatcher, so it is safe to call from there.
            ScriptManager.Instance.Scripts.MapChanged += (sender, e) => RefreshBrowserLater();
            // Fills the browser with whatever the map already holds before any change arrives.
            RefreshBrowserLater();
            App.Current.EventsLogListener.TraceMessageEmited += (sender, e) =>
                Dispatcher.BeginInvoke(new Action(() => AppendOutput(((StringEventArgs)e).Value)));
            App.Current.ArgumentsReceived += (sender, e) =>
                Dispatcher.BeginInvoke(new Action(() => OpenScript(((App.StringEventArgs)e).Value)));
            // OnCompilationFinished does its own dispatching.
            CompilerService.Instance.CompilationFinished += OnCompilationFinished;
        }
        #endregion Constructors

        #region Properties
        private PapyrusEditor ActiveEditor
        {
            // Null when nothing is active or the active content is not a PapyrusEditor.
            get { return dockingManager.Layout.ActiveContent == null ? null : dockingManager.Layout.ActiveContent.Content as PapyrusEditor; }
        }

        private Script ActiveScript
        {
            // A new Script on each call, with empty lists until Analyze reads the editor's file
            // from disk.
            get { return ActiveEditor == null ? null : new Script(ActiveEditor.FilePath); }
        }

        private string SourcePath
        {
            get { return Path.Combine(ScriptManager.Instance.ScriptPath, "Source"); }
        }
        #endregion Properties

        #region Documents
        private LayoutContent FindDocument(string path)
        {
            // Paths are compared ignoring case; every document in the pane must hold a
            // PapyrusEditor or the cast throws.
            return documentPane.Children.FirstOrDefault(d =>
                string.Equals(((PapyrusEditor)d.Content).FilePath, path, StringComparison.OrdinalIgnoreCase));
        }

        private void OpenScript(string path)
        {
            // An already open path is reused instead of loaded a second time; either way it
            // becomes the active tab.
            LayoutContent document = FindDocument(path);
            if (document == null)
            {
                var editor = new PapyrusEditor();
                editor.Load(path);
                document = new LayoutDocument { Title = Path.GetFileNameWithoutExtension(path), Content = editor };
                documentPane.Children.Add(document);
            }
            dockingManager.Layout.ActiveContent = document;
        }

        private void AppendOutput(string line)
        {
            output.AppendText(line + Environment.NewLine);
            output.ScrollToEnd();
        }

        /// <summary>
        /// The load and the watcher change the script list many times in a row; one refresh at a
        /// time is queued.
        /// </summary>
        private void RefreshBrowserLater()
        {
            // The first caller swaps 0 for 1 and queues; callers arriving while that refresh is
            // still pending see 1 and return, so a burst of 50 changes costs one rebuild.
            if (Interlocked.Exchange(ref _browserRefreshPending, 1) == 1)
                return;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Reset before the rebuild, so a change arriving during it queues a fresh refresh
                // instead of being lost.
                _browserRefreshPending = 0;
                // The previous selection is put back after ItemsSource is replaced, which would
                // otherwise clear it.
                object selected = scriptBrowser.SelectedItem;
                scriptBrowser.ItemsSource = ScriptManager.Instance.ScriptsOnly.OrderBy(s => s.ScriptName).ToList();
                scriptBrowser.SelectedItem = selected;
            }));
        }
        /// <summary>
        /// Fills the outline with the active script's states, each holding its functions and
        /// events, then its imports coloured by whether they exist.
        /// </summary>
        private void RefreshOutline()
        {
            // Cleared first so the outline is empty when no script is active.
            outline.tree.Items.Clear();
            Script script = ActiveScript;
            if (script == null)
                return;
            // Each Analyze call reads the file again; the States pass fills the states, the
            // Imports pass fills the imports.
            script.Analyze(AnalyzeMode.States, false);
            script.Analyze(AnalyzeMode.Imports, false);

            foreach (PapyrusState state in script.States)
            {
                // The first, unnamed state stands for the script body and shows the script name;
                // an auto state named Waiting shows "Auto State Waiting".
                string header = string.IsNullOrEmpty(state.Name) ? script.ScriptName : (state.Auto ? "Auto State " : "State ") + state.Name;
                TreeViewItem stateItem = OutlineItem(header, state, state.Description);
                stateItem.IsExpanded = true;
                foreach (PapyrusFunction function in state.Functions)
                    stateItem.Items.Add(OutlineItem(function.Signature, new FunctionContext(function), function.Description));
                foreach (PapyrusEvent @event in state.Events)
                    stateItem.Items.Add(OutlineItem(@event.Signature, new EventContext(@event), @event.Description));
                outline.tree.Items.Add(stateItem);
            }
            foreach (string import in script.Imports)
            {
                TreeViewItem importItem = OutlineItem("Import " + import, import, null);
                // The import name is the binding source, so the converter colours each item from
                // its own name.
                importItem.SetBinding(ForegroundProperty, new Binding { Source = import, Converter = _importColor });
                outline.tree.Items.Add(importItem);
            }
        }

        private static TreeViewItem OutlineItem(string header, object tag, string description)
        {
            // A null tooltip shows nothing, so an empty description gives no empty popup.
            return new TreeViewItem { Header = header, Tag = tag, ToolTip = string.IsNullOrEmpty(description) ? null : description };
        }
        #endregion Documents

        #region Script actions
        /// <summary>
        /// Runs an ActionType, "Clean", "Delete" or a chosen BackupEntry on the script.
        /// </summary>
        private void DoAction(object action, Script script)
        {
            if (script == null)
                return;

            // Backup entries are recognised by type; every other action is matched by Equals
            // against an ActionType value or a string Tag.
            if (action is BackupEntry)
            {
                ScriptManager.Instance.Restore((BackupEntry)action);
                // The open editor is found by its path under Source, built from the script name,
                // and reloaded so it shows the restored text.
                LayoutContent restored = FindDocument(Path.Combine(SourcePath, script.ScriptName + Settings.Default.PapyrusSourceExtension));
                if (restored != null)
                    ((PapyrusEditor)restored.Content).Load(((PapyrusEditor)restored.Content).FilePath);
            }
            else if (Equals(action, ActionType.Explore))
                Process.Start("explorer.exe", "/select,\"" + script.FullPath + "\"");
            else if (Equals(action, ActionType.Compile))
                Compile(script);
            else if (Equals(action, ActionType.Open))
                OpenScript(script.FullPath);
            else if (Equals(action, ActionType.Backup))
            {
                var window = new NewBackupWindow { Owner = this };
                // Only a dialog closed with true makes a backup.
                if (window.ShowDialog() == true)
                    ScriptManager.Instance.BackupScript(script, window.Comment);
            }
            else if (Equals(action, "Clean"))
                ScriptManager.Instance.CleanScript(script.ScriptName);
            else if (Equals(action, "Delete") &&
                     MessageBox.Show(this, (string)FindResource("ConfirmDelete"), script.ScriptName, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The tab is closed before the file is deleted, so no editor stays open on a
                // missing file.
                LayoutContent document = FindDocument(script.FullPath);
                if (document != null)
                    documentPane.Children.Remove(document);
                ScriptManager.Instance.DeleteScript(script.ScriptName);
            }
        }

        /// <summary>
        /// Saves the script if it is open, then compiles it: by name from Source, or as a custom
        /// file when it stands elsewhere.
        /// </summary>
        private void Compile(Script script)
        {
            LayoutContent document = FindDocument(script.FullPath);
            // Saved first so the compiler reads the editor's current text.
            if (document != null)
                ((PapyrusEditor)document.Content).Save();

            // Scripts directly in the Source folder compile by name; any other path compiles by
            // full path with the second argument set to true.
            if (string.Equals(Path.GetDirectoryName(script.FullPath), SourcePath, StringComparison.OrdinalIgnoreCase))
                CompilerService.Instance.CompileAsync(script.ScriptName);
            else
                CompilerService.Instance.CompileAsync(script.FullPath, true);
        }

        private void OnCompilationFinished(object sender, EventArgs e)
        {
            // Runs on the compiler's thread; only reading the result happens here, the list
            // changes happen on the UI thread.
            RawCompilationResult result = ((CompilationEventArgs)e).Result;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _errors.Clear();
                foreach (CompilationError error in new CompilationErrorFactory().Analyse(result))
                    _errors.Add(error);
                Trace.WriteLine(result.RawMessage);
            }));
        }

        /// <summary>
        /// Fills a Restore submenu with the script's backups, their time and comment.
        /// </summary>
        private void FillBackups(MenuItem restore, Script script)
        {
            // Cleared on every opening so old entries do not pile up.
            restore.Items.Clear();
            if (script == null)
                return;
            try
            {
                foreach (BackupEntry entry in ScriptManager.Instance.GetBackupList(script))
                    restore.Items.Add(new MenuItem { Header = entry.DateTime + "  " + entry.Comment, Tag = entry });
            }
            catch (FileNotFoundException exception)
            {
                // No backup has been made yet.
                Trace.WriteLine(exception.Message);
            }
        }
        #endregion Script actions

        #region Event handlers
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Opens the scripts named when the program was started; later arguments come through
            // ArgumentsReceived.
            foreach (string path in App.Current.Arguments)
                OpenScript(path);
        }

        private void OnNewScript(object sender, RoutedEventArgs e)
        {
            var window = new NewScriptWindow(this);
            window.ShowDialog();
            // Opens a new script only when the dialog leaves NSSetup set.
            if (window.NSSetup != null)
                OpenScript(_refactorer.CreateNewScript(window.NSSetup).FullPath);
        }

        private void OnOpen(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "Papyrus (*.psc)|*.psc", InitialDirectory = SourcePath };
            if (dialog.ShowDialog(this) == true)
                OpenScript(dialog.FileName);
        }

        private void OnSave(object sender, RoutedEventArgs e)
        {
            if (ActiveEditor != null)
                ActiveEditor.Save();
            // The outline reads the file, so it is rebuilt after saving to match the saved text.
            RefreshOutline();
        }

        private void OnExportHtml(object sender, RoutedEventArgs e)
        {
            PapyrusEditor editor = ActiveEditor;
            if (editor == null)
                return;
            // The save dialog suggests the script's name without its extension.
            var dialog = new SaveFileDialog { Filter = "HTML (*.html)|*.html", FileName = Path.GetFileNameWithoutExtension(editor.FilePath) };
            // The page is declared UTF-8, and File.WriteAllText writes UTF-8 by default.
            if (dialog.ShowDialog(this) == true)
                File.WriteAllText(dialog.FileName, "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + Path.GetFileName(editor.FilePath) +
                    "</title></head>\n<body><pre>" + _refactorer.ExportToHtml(editor) + "</pre></body></html>\n");
        }

        private void OnSearch(object sender, RoutedEventArgs e)
        {
            if (_searchWindow == null)
            {
                _searchWindow = new SearchWindow { Owner = this };
                _searchWindow.TextSearched += OnTextSearched;
            }
            // Shown without blocking, so the window stays open between searches.
            _searchWindow.Show();
        }

        /// <summary>
        /// Selects the next occurrence after the caret, wrapping to the start of the script.
        /// </summary>
        private void OnTextSearched(object sender, SearchEventArgs e)
        {
            PapyrusEditor editor = ActiveEditor;
            if (editor == null)
                return;
            StringComparison comparison = e.IgnoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            // Searching starts at the caret; when nothing follows it, the search wraps to offset
            // 0, so a match before the caret is still found.
            int index = editor.Text.IndexOf(e.Text, editor.CaretOffset, comparison);
            if (index < 0)
                index = editor.Text.IndexOf(e.Text, comparison);
            if (index < 0)
            {
                // Not-found goes to Trace, not to a message box.
                Trace.WriteLine("\"" + e.Text + "\" not found");
                return;
            }
            editor.Select(index, e.Text.Length);
            editor.ScrollToLine(editor.Document.GetLineByOffset(index).LineNumber);
        }

        private void OnReindent(object sender, RoutedEventArgs e)
        {
            if (ActiveEditor != null)
                ActiveEditor.Text = _refactorer.Reindent(ActiveEditor.Text, Equals(((MenuItem)sender).Tag, "spaces"));
        }

        /// <summary>
        /// Replaces each string of the script with its translation, last first so that the
        /// offsets of those before it hold; a string with no translation stays.
        /// </summary>
        private void OnTranslate(object sender, RoutedEventArgs e)
        {
            PapyrusEditor editor = ActiveEditor;
            if (editor == null)
                return;
            ITranslator translator = new GoogleTranslateService();
            foreach (TranslationEntry entry in Enumerable.Reverse(_refactorer.GetAllStrings(editor)))
            {
                // Each string is translated by its own call, one after another on the UI thread.
                string translation = translator.Translate(entry.Text);
                if (translation != null)
                    editor.Document.Replace(entry.Segment.StartOffset, entry.Segment.Length, translation, OffsetChangeMappingType.RemoveAndInsert);
            }
        }

        private void OnActiveContentChanged(object sender, EventArgs e)
        {
            RefreshOutline();
        }

        /// <summary>
        /// Puts the caret at the state, function or event double-clicked in the outline.
        /// </summary>
        private void OnOutlineItemSelected(object sender, EventArgs e)
        {
            PapyrusEditor editor = ActiveEditor;
            var context = sender as PapyrusContext;
            // A state tag gives its own offset; a context gives its function's or else its event's
            // offset; any other sender gives null and nothing happens.
            int? offset = sender is PapyrusState ? ((PapyrusState)sender).StartOffset
                : context == null ? (int?)null
                : context.Object is PapyrusFunction ? ((PapyrusFunction)context.Object).StartOffset
                : ((PapyrusEvent)context.Object).StartOffset;
            if (editor == null || offset == null)
                return;
            // The offsets come from the file on disk, so they are clamped to the editor's current
            // text length.
            editor.CaretOffset = Math.Min(offset.Value, editor.Text.Length);
            editor.ScrollToLine(editor.Document.GetLineByOffset(editor.CaretOffset).LineNumber);
            editor.TextArea.Focus();
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnBrowserDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // DoAction does nothing when no script is selected.
            DoAction(ActionType.Open, (Script)scriptBrowser.SelectedItem);
        }

        private void OnBrowserAction(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the item actually clicked, including one inside the Restore
            // submenu; Handled stops the click from reaching outer menu handlers.
            DoAction(((MenuItem)e.OriginalSource).Tag, (Script)scriptBrowser.SelectedItem);
            e.Handled = true;
        }

        private void OnDocumentAction(object sender, RoutedEventArgs e)
        {
            DoAction(((MenuItem)e.OriginalSource).Tag, ActiveScript);
            e.Handled = true;
        }

        private void OnBrowserRestoreOpened(object sender, RoutedEventArgs e)
        {
            // Filled each time the submenu opens, so it lists the selected script's current
            // backups.
            FillBackups((MenuItem)sender, (Script)scriptBrowser.SelectedItem);
        }

        private void OnDocumentRestoreOpened(object sender, RoutedEventArgs e)
        {
            FillBackups((MenuItem)sender, ActiveScript);
        }

        private void OnSaveArguments(object sender, RoutedEventArgs e)
        {
            CompilerService.Instance.SaveCompilationArguments();
        }

        private void OnResetArguments(object sender, RoutedEventArgs e)
        {
            CompilerService.Instance.LoadArgumentsFromSettings(true);
        }

        private void OnLanguage(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag holds the culture name, which is applied now and stored in the
            // settings.
            string culture = (string)((MenuItem)sender).Tag;
            LanguageManager.Instance.ChangeLanguage(culture);
            Settings.Default.Language = culture;
        }

        private void OnAbout(object sender, RoutedEventArgs e)
        {
            new AboutWindow { Owner = this }.ShowDialog();
        }
        #endregion Event handlers
    }
}
