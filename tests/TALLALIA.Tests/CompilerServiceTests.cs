/*
 * Drives the CompilerService singleton against the shared test game, whose Papyrus Compiler folder
 * holds the PapyrusCompiler.exe copied from the test output. Each test writes a script, compiles
 * it through the synchronous or the event-raising path, and checks the pex on disk, the argument
 * string built from the template, and the compiler's output or traced failure. Tests that swap the
 * executable or the custom command put the setting back in finally, since the settings and the
 * service outlive each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TALLALIA.Properties;
using Xunit;

namespace TALLALIA.Tests
{
    public class CompilerServiceTests
    {
        /// <summary>
        /// Reading TestGame.Path first builds the game folder and initializes the services.
        /// Reloading with true then puts back the standard template, undoing any Arguments an
        /// earlier test set on the shared instance.
        /// </summary>
        private static CompilerService Compiler
        {
            get
            {
                Assert.NotNull(TestGame.Path);
                CompilerService.Instance.LoadArgumentsFromSettings(true);
                return CompilerService.Instance;
            }
        }

        private static string Scripts
        {
            get { return Path.Combine(TestGame.Path, "Data", "Scripts"); }
        }

        [Fact]
        public void CompileWritesThePexWithTheTemplateFilledIn()
        {
            TestGame.WriteScript("GoodOne", "ScriptName GoodOne\r\nEvent OnInit()\r\n  If true\r\n  EndIf\r\nEndEvent\r\n");

            RawCompilationResult result = Compiler.Compile("GoodOne", false);

            Assert.True(File.Exists(Path.Combine(Scripts, "GoodOne.pex")));
            // The standard template expands to the bare name, Source as input, Data/Scripts as
            // output and the flags file in Source, e.g. GoodOne -i="<game>/Data/Scripts/Source"
            // -o="<game>/Data/Scripts" -f="<Source>/TESV_Papyrus_Flags.flg".
            Assert.Equal(string.Format("GoodOne -i=\"{0}\" -o=\"{1}\" -f=\"{2}\"",
                TestGame.Source, Scripts, Path.Combine(TestGame.Source, "TESV_Papyrus_Flags.flg")), result.Arguments);
            // A clean compile leaves Output empty, while RawMessage still holds the compiler's
            // text naming the script.
            Assert.Equal(string.Empty, result.Output);
            Assert.Contains("GoodOne", result.RawMessage);
        }

        [Fact]
        public void CompileOfAnOpenIfLogsTheErrorAtTheIf()
        {
            string file = TestGame.WriteScript("BadOne", "ScriptName BadOne\r\nEvent OnInit()\r\n  If true\r\nEndEvent\r\n");

            RawCompilationResult result = Compiler.Compile("BadOne", false);

            Assert.False(File.Exists(Path.Combine(Scripts, "BadOne.pex")));
            Assert.Contains(file + "(3,3): mismatched input '<EOF>' expecting EndIf", result.Output);
        }

        [Fact]
        public void CompileAsyncRaisesCompilationFinishedWithTheResult()
        {
            TestGame.WriteScript("AsyncOne", "ScriptName AsyncOne\r\n");
            RawCompilationResult result = null;
            var finished = new ManualResetEvent(false);
            Compiler.CompilationFinished += (s, e) =>
            {
                result = ((CompilationEventArgs)e).Result;
                finished.Set();
            };

            Compiler.CompileAsync("AsyncOne");

            // Bounded so that a CompilationFinished that never comes fails the test instead of
            // hanging it; result is read only after Set, which the handler calls last.
            Assert.True(finished.WaitOne(30000));
            Assert.Equal("AsyncOne", result.ScriptName);
            Assert.True(File.Exists(Path.Combine(Scripts, "AsyncOne.pex")));
        }

        /// <summary>
        /// Runs the compile with another program standing as the compiler, then puts the setting back.
        /// </summary>
        private static void WithCompiler(string executable, Action compile)
        {
            string previous = Settings.Default.PapyrusCompilerExecutable;
            Settings.Default["PapyrusCompilerExecutable"] = executable;
            try
            {
                compile();
            }
            finally
            {
                Settings.Default["PapyrusCompilerExecutable"] = previous;
            }
        }

        [Fact]
        public void CompileReadsAStandardOutputLongerThanThePipeWhileStandardErrorIsOpen()
        {
            // The shell stands as a compiler that writes 100000 characters of progress.
            WithCompiler("/bin/sh", () =>
            {
                // Taken once: reading Compiler again would reload the standard template over the
                // shell command set below.
                CompilerService compiler = Compiler;
                // The template has no placeholder, so the script name never reaches the shell;
                // 50000 lines of y and a newline make the 100000 characters checked below.
                compiler.Arguments = "-c \"yes | head -n 50000\"";

                var compile = Task.Run(() => compiler.Compile("Chatty", false));

                // Run on a task with a time limit, so a compile that stalls once the pipe fills
                // shows up as a failure rather than a hung run.
                Assert.True(compile.Wait(30000));
                Assert.Equal(100000, compile.Result.RawMessage.Length);
            });
        }

        [Fact]
        public void CompileAsyncWithoutTheCompilerTracesTheFailureAndTheProgramGoesOn()
        {
            // Creating the listener is enough for it to hear Trace, which is why finally removes
            // it from Trace.Listeners.
            var listener = new EventsLogListener();
            var failed = new ManualResetEvent(false);
            listener.TraceMessageEmited += (s, e) =>
            {
                if (((StringEventArgs)e).Value.StartsWith("Compilation failed !"))
                    failed.Set();
            };
            try
            {
                WithCompiler("Missing.exe", () =>
                {
                    // No such executable exists, so the process can't start; the test passes only
                    // if that failure is traced with the "Compilation failed !" prefix within 30
                    // seconds.
                    Compiler.CompileAsync("GoodOne");
                    Assert.True(failed.WaitOne(30000));
                });
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void CustomFileCompilesNextToItselfWithSourceStillAnInput()
        {
            string folder = Path.Combine(TestGame.Path, "Mods");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "CustomOne.psc");
            File.WriteAllText(file, "ScriptName CustomOne\r\n");

            RawCompilationResult result = Compiler.Compile(file, true);

            Assert.True(File.Exists(Path.Combine(folder, "CustomOne.pex")));
            // A custom file's own folder is added after Source as an input and taken as the
            // output, e.g. -i="<Source>;<game>/Mods" -o="<game>/Mods"; only this prefix is
            // checked.
            Assert.StartsWith(string.Format("CustomOne -i=\"{0};{1}\" -o=\"{1}\"", TestGame.Source, folder), result.Arguments);
        }

        [Fact]
        public void ArgumentTemplateComesFromTheCustomCommandUnlessForcedOrEmpty()
        {
            CompilerService compiler = Compiler;
            string standard = Settings.Default.PapyrusCompilationCommand.Trim();
            try
            {
                compiler.Arguments = "%SCRIPTNAME% -i=%INPUT% -o=%OUTPUT%";
                // Saving copies the current Arguments into the CustomCompilationCommand setting.
                compiler.SaveCompilationArguments();
                Assert.Equal("%SCRIPTNAME% -i=%INPUT% -o=%OUTPUT%", Settings.Default.CustomCompilationCommand);

                compiler.LoadArgumentsFromSettings(false);
                Assert.Equal("%SCRIPTNAME% -i=%INPUT% -o=%OUTPUT%", compiler.Arguments);

                // true forces the standard command, trimmed, even while a custom one is saved.
                compiler.LoadArgumentsFromSettings(true);
                Assert.Equal(standard, compiler.Arguments);

                Settings.Default.CustomCompilationCommand = string.Empty;
                // An empty custom command falls back to the standard one.
                compiler.LoadArgumentsFromSettings(false);
                Assert.Equal(standard, compiler.Arguments);
            }
            finally
            {
                Settings.Default.CustomCompilationCommand = string.Empty;
            }
        }

        [Fact]
        public void CompilationErrorScriptNameIsTheBareName()
        {
            var error = new CompilationError { ScriptName = Path.Combine(TestGame.Source, "Foo.PSC") };
            // Setting a full path keeps only the file name without its extension, whatever the
            // extension's case.
            Assert.Equal("Foo", error.ScriptName);
        }
    }
}
