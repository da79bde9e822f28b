/*
 * Makes the application run as a single instance and forwards command-line arguments to whichever
 * instance is already running. At startup, a named mutex decides the role. If the mutex already
 * exists, a secondary instance writes its arguments into a named pipe and shuts down. Otherwise,
 * the first instance creates the mutex and listens on that pipe, raising ArgumentsReceived once
 * per string, then re-arms the listener after each client. Startup also fills unset window
 * position and font settings and initializes the singleton services; exit saves settings and
 * releases the mutex.
 */
using TALLALIA.Design;
using System;
using System.Diagnostics;
using System.Threading;
using System.Security.AccessControl;
using System.IO.Pipes;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TALLALIA
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        #region Events
        /// <summary>
        /// Carries one forwarded argument; since ArgumentsReceived is a plain EventHandler,
        /// handlers must cast the EventArgs to this type to read Value.
        /// </summary>
        public class StringEventArgs : EventArgs
        {
            private string _value;
            public StringEventArgs(string value)
            {
                Value = value;
            }
            public string Value { get { return _value; } private set { _value = value; } }
        }
        #endregion

        #region Variables
        #region In Values
        private StringCollection _arguments;
        #endregion
        /// <summary>
        /// Created only by the first instance and owned by the startup thread; it stays null in a
        /// secondary instance.
        /// </summary>
        private Mutex _mutex;
        private EventsLogListener _eventsLogListener;
        /// <summary>
        /// The single listening end of the argument pipe, replaced with a new stream after each
        /// client disconnects.
        /// </summary>
        private NamedPipeServerStream server;
        #endregion

        #region Properties
        public StringCollection Arguments
        {
            get { return _arguments; }
        }
        /// <summary>
        /// Hides the base Current with a typed cast so callers reach the members declared here
        /// without casting.
        /// </summary>
        public static new App Current
        {
            get
            {
                return (App)System.Windows.Application.Current;
            }
        }
        public EventsLogListener EventsLogListener
        {
            get { return _eventsLogListener; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised once per received string on the pipe callback's thread, so handlers touching UI
        /// must marshal to the dispatcher.
        /// </summary>
        public event EventHandler ArgumentsReceived;
        #endregion

        #region Behaviors
        #region Input Events
        /// <summary>
        /// Copies e.Args into Arguments before the mutex check, because WriterThread reads
        /// Arguments to forward them.
        /// </summary>
        private void ApplicationStartuped(object sender, System.Windows.StartupEventArgs e)
        {
            _eventsLogListener = new EventsLogListener();

            Debug.WriteLine("Application started");
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            Debug.WriteLine("Collecting Arguments...");
            _arguments = new StringCollection();
            _arguments.AddRange(e.Args);
            Debug.WriteLine("Arguments :");
            Debug.Indent();

            foreach (string arg in _arguments) Debug.WriteLine(arg);
            Debug.Unindent();

            try
            {
                Debug.WriteLine("Checking Mutex");
                // OpenExisting throws when no mutex of this name exists, which sends control to
                // the general catch below where this process becomes the first instance.
                Mutex oldMutex = Mutex.OpenExisting("{BF4C84ED-136F-44F7-8D76-0024EA6F859A}");

                // A second launch without arguments forwards nothing and just shuts down.
                if (_arguments.Count >= 1) //Need to process arguments in the first instance
                {
                    Debug.WriteLine("An already-runned instance has been founded");
                    WriterThread();
                }

                Shutdown();
            }
            catch (UnauthorizedAccessException)
            {
                Debug.WriteLine("Not enough permission to run this application !");
                Shutdown();
            }
            catch (Exception)
            {
                Debug.WriteLine("No instance found, application can start !");

                bool uniqueInstance;
                // initiallyOwned is true, so the startup thread owns the mutex and is the one that
                // must release it in OnApplicationExit.
                _mutex = new Mutex(true, "{BF4C84ED-136F-44F7-8D76-0024EA6F859A}", out uniqueInstance);

                if (!uniqueInstance)
                    Debug.WriteLine("WTF !? THIS SHOULD NEVER HAPPEN'S !");

                ReaderThread();
                // Keeps the mutex object reachable so collection cannot release the name while the
                // application runs.
                GC.KeepAlive(_mutex);
            }

            #region Settings

            Debug.WriteLine("Calculating main window location");
            // A stored 0 is read as "never positioned" and replaced by a centred value: with a
            // 1920-wide working area and a width of 800, Left becomes 960 - 400 = 560. A window
            // saved exactly at 0 is therefore re-centred.
            if ((double)TALLALIA.Properties.Settings.Default["MainWindow_Left"] == 0)
            {
                TALLALIA.Properties.Settings.Default["MainWindow_Left"] = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2d) -
                    (((double)TALLALIA.Properties.Settings.Default["MainWindow_Width"]) / 2);
            }

            if ((double)TALLALIA.Properties.Settings.Default["MainWindow_Top"] == 0)
            {
                TALLALIA.Properties.Settings.Default["MainWindow_Top"] = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2d) -
                    (((double)TALLALIA.Properties.Settings.Default["MainWindow_Height"]) / 2);
            }
            #endregion

            Singleton<LanguageManager>.Instance.Initialize();
            Singleton<Core>.Instance.Initialize();
            Singleton<ScriptManager>.Instance.Initialize();
            Singleton<CompilerService>.Instance.Initialize();

            #region Fonts
            Debug.WriteLine("Loadind Font");
            // A zero size or an empty font name means "unset" and falls back to the matching
            // default setting.
            if ((double)TALLALIA.Properties.Settings.Default["UserFontSize"] == 0)
            {
                TALLALIA.Properties.Settings.Default["UserFontSize"] = TALLALIA.Properties.Settings.Default["DefaultFontSize"];
            }
            if (string.IsNullOrEmpty((string)TALLALIA.Properties.Settings.Default["UserFont"]))
            {
                TALLALIA.Properties.Settings.Default["UserFont"] = TALLALIA.Properties.Settings.Default["DefaultFont"];
            }
            #endregion
        }
        /// <summary>
        /// Starts an asynchronous wait and returns at once; OnNewConnection handles the client when
        /// one connects.
        /// </summary>
        private void ReaderThread()
        {
            Debug.WriteLine("TALLALIA is now waiting for additional arguments");
            PipeSecurity pipeSecurity = new PipeSecurity();

            PipeAccessRule pipeAccessRule = new PipeAccessRule(Environment.UserName, PipeAccessRights.FullControl, AccessControlType.Allow);
            pipeSecurity.AddAccessRule(pipeAccessRule);

            // Only one server instance is allowed, so a new one can be created only after the
            // previous stream is disposed.
            server = new NamedPipeServerStream("BF4C84ED-136F-44F7-8D76-0024EA6F859A", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 128, 128, pipeSecurity);
            server.BeginWaitForConnection(OnNewConnection, null);
        }
        /// <summary>
        /// Runs on a callback thread, not the UI thread. It reads strings until the client closes
        /// its end, then starts a fresh listener.
        /// </summary>
        private void OnNewConnection(IAsyncResult ias)
        {
            server.EndWaitForConnection(ias);
            using (BinaryReader reader = new BinaryReader(server))
            {
                // Reads every length-prefixed string, one per argument, in the format
                // BinaryWriter.Write(string) produces, until the writer closes the stream.
                try
                {
                    while (true)
                    {
                        string args = reader.ReadString();
                        Debug.WriteLine("New argument received : " + args);

                        // Skips raising the event when no handler is subscribed, so arguments
                        // received then are only logged.
                        if (ArgumentsReceived != null)
                            ArgumentsReceived(this, new StringEventArgs(args));
                    }
                }
                catch (EndOfStreamException)
                {
                }

                reader.Close();
            }

            // Re-arms the listener after the previous stream has been disposed by the reader's
            // using block, keeping the single-instance limit satisfied.
            ReaderThread();
        }
        /// <summary>
        /// Sends this instance's Arguments to the running instance, one string per argument.
        /// </summary>
        private void WriterThread()
        {

            Debug.WriteLine("TALLALIA is now sending arguments to runned instance.");
            PipeSecurity pipeSecurity = new PipeSecurity();

            PipeAccessRule pipeAccessRule = new PipeAccessRule(Environment.UserName, PipeAccessRights.Write, AccessControlType.Allow);
            pipeSecurity.AddAccessRule(pipeAccessRule);

            NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", "BF4C84ED-136F-44F7-8D76-0024EA6F859A", PipeDirection.Out, PipeOptions.Asynchronous, System.Security.Principal.TokenImpersonationLevel.Impersonation);

            // Waits at most 10 ms for the first instance's pipe. If it isn't taken, the arguments
            // are lost and this instance still exits, as the running one holds the pipe's name.
            try
            {
                pipeClient.Connect(10);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("The running instance did not take the arguments : " + ex.Message);
                pipeClient.Dispose();
                return;
            }
            // Each Write emits a length-prefixed string. Closing the writer closes the pipe, which
            // ends the reader's loop through EndOfStreamException.
            using (BinaryWriter writer = new BinaryWriter(pipeClient))
            {
                foreach (string argument in Arguments)
                    writer.Write(argument);

                writer.Close();
            }
        }
        #endregion
        #region Error handler
        /// <summary>
        /// Marking the exception handled keeps the application running. The message, source and
        /// stack trace are shown in a box and also written to the trace.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            strBuilder.AppendLine(e.Exception.Message);
            strBuilder.AppendLine(e.Exception.Source);
            strBuilder.AppendLine(e.Exception.StackTrace);

            System.Windows.MessageBox.Show(strBuilder.ToString(), "Une erreur est survenue !",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            Trace.WriteLine(strBuilder.ToString());
        }
        #endregion
        #region OnEvent
        private void OnApplicationExit(object sender, System.Windows.ExitEventArgs e)
        {
            Debug.WriteLine("Save settings");
            TALLALIA.Properties.Settings.Default.Save();

            Debug.WriteLine("Release Mutex");
            // Only the first instance has a mutex to release; the release happens on the startup
            // thread that acquired it.
            if (_mutex != null)
                _mutex.ReleaseMutex();
        }
        #endregion
        #endregion
    }
}
