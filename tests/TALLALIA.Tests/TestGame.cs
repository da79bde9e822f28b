using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using TALLALIA;
using Xunit;

// The services are process-wide singletons sharing one game folder, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALLALIA.Tests
{
    /// <summary>
    /// The game folder all tests share, laid out as &lt;game&gt;/Data/Scripts/Source, set up once
    /// for the run the way the program joins the services.
    /// </summary>
    internal static class TestGame
    {
        private static readonly Lazy<string> _path = new Lazy<string>(Create);

        public static string Path
        {
            get { return _path.Value; }
        }

        public static string Source
        {
            get { return System.IO.Path.Combine(Path, "Data", "Scripts", "Source"); }
        }

        private static string Create()
        {
            string game = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TALLALIA.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(System.IO.Path.Combine(game, "Data", "Scripts", "Source"));
            Directory.CreateDirectory(System.IO.Path.Combine(game, "Papyrus Compiler"));
            File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PapyrusCompiler.exe"),
                System.IO.Path.Combine(game, "Papyrus Compiler", "PapyrusCompiler.exe"));
            Core.Instance.SuggestGamePath(game);
            ScriptManager.Instance.Initialize();
            CompilerService.Instance.Initialize();
            // The watcher starts once the first load ends; the live-list tests need it running.
            var watcher = typeof(ScriptManager).GetField("_fileSystemWatcher", BindingFlags.NonPublic | BindingFlags.Instance);
            WaitFor(() => watcher.GetValue(ScriptManager.Instance) != null);
            return game;
        }

        /// <summary>
        /// Writes Source/&lt;name&gt;.psc (or a file in a subfolder of Source) and gives its path.
        /// </summary>
        public static string WriteScript(string name, string text, string subfolder = "")
        {
            string folder = System.IO.Path.Combine(Source, subfolder);
            Directory.CreateDirectory(folder);
            string file = System.IO.Path.Combine(folder, name + ".psc");
            File.WriteAllText(file, text, Encoding.Default);
            return file;
        }

        /// <summary>
        /// Waits, at most ten seconds, for a condition that a worker thread makes true.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }
    }
}
