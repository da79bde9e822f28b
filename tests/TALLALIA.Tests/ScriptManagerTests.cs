/*
 * Exercises the ScriptManager singleton over the shared Source folder. Loading lists scripts from
 * Source and its DLC subfolders keyed by upper-cased name, and the file watcher follows creates,
 * renames and deletes. Clean and Delete remove files and entries, and backups go into
 * TALLALIA_Backup.zip in Source with a comment and a time and come back through Restore. The
 * backup test switches culture between backing up and listing, so the times must read back
 * whatever culture wrote them. A failed restore must leave the source as it was.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Ionic.Zip;
using TALLALIA.Collections;
using TALLALIA.Model;
using Xunit;

namespace TALLALIA.Tests
{
    public class ScriptManagerTests
    {
        /// <summary>
        /// Reading TestGame.Path first makes the game folder, initializes the services and waits
        /// for the watcher before the shared manager is used.
        /// </summary>
        private static ScriptManager Manager
        {
            get
            {
                Assert.NotNull(TestGame.Path);
                return ScriptManager.Instance;
            }
        }

        [Fact]
        public void LoadAllScriptsListsSourceAndDlcFoldersByUpperCasedName()
        {
            string baseFile = TestGame.WriteScript("ListedBase", "ScriptName ListedBase");
            TestGame.WriteScript("ListedDawn", "ScriptName ListedDawn", "Dawnguard");
            TestGame.WriteScript("ListedHearth", "ScriptName ListedHearth", "Hearthfire");
            // When the same name is in Source and in a DLC folder, the entry must stay the Source
            // file.
            TestGame.WriteScript("ListedBase", "ScriptName ListedBase", "Dawnguard");

            Manager.LoadAllScripts();

            Assert.Contains("LISTEDDAWN", Manager.Scripts.Keys);
            Assert.Contains("LISTEDHEARTH", Manager.Scripts.Keys);
            Assert.Equal(baseFile, Manager.Scripts["LISTEDBASE"].FullPath);
            // Lookups take the name in any case and give the same Script object as the upper-cased
            // key.
            Assert.True(Manager.Exists("ListedBase"));
            Assert.Same(Manager.Scripts["LISTEDBASE"], Manager.GetScript("ListedBase"));
        }

        [Fact]
        public void WatcherKeepsTheListLiveOnCreateRenameAndDelete()
        {
            string created = TestGame.WriteScript("LiveFoo", "ScriptName LiveFoo");
            // WaitFor polls because the watcher updates the list from its own thread.
            Assert.True(TestGame.WaitFor(() => Manager.Scripts.ContainsKey("LIVEFOO")));

            string renamed = Path.Combine(TestGame.Source, "LiveBar.psc");
            File.Move(created, renamed);
            Assert.True(TestGame.WaitFor(() => Manager.Scripts.ContainsKey("LIVEBAR") && !Manager.Scripts.ContainsKey("LIVEFOO")));

            File.Delete(renamed);
            Assert.True(TestGame.WaitFor(() => !Manager.Scripts.ContainsKey("LIVEBAR")));
            // No entry of either name is left behind.
            Assert.DoesNotContain(Manager.Scripts.Keys, k => k.StartsWith("LIVE", StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void DeleteScriptRemovesSourceCompiledFileAndEntryWhileCleanKeepsTheSource()
        {
            string compiledFolder = Path.Combine(TestGame.Path, "Data", "Scripts");
            string source = TestGame.WriteScript("Doomed", "ScriptName Doomed");
            File.WriteAllText(Path.Combine(compiledFolder, "Doomed.pex"), "pex");
            Manager.LoadScript("Doomed");

            // Cleaning removes only the pex; the source stays.
            Manager.CleanScript("Doomed");
            Assert.False(File.Exists(Path.Combine(compiledFolder, "Doomed.pex")));
            Assert.True(File.Exists(source));

            File.WriteAllText(Path.Combine(compiledFolder, "Doomed.pex"), "pex");
            var changes = new List<string>();
            MapChangedEventHandler<string, Script> recordChange = (s, e) => changes.Add(e.CollectionChange + " " + e.Key);
            Manager.Scripts.MapChanged += recordChange;
            Manager.DeleteScript("Doomed");
            Manager.Scripts.MapChanged -= recordChange;
            // Deleting raises MapChanged with ItemRemoved and the upper-cased key.
            Assert.Contains("ItemRemoved DOOMED", changes);
            Assert.False(File.Exists(source));
            Assert.False(File.Exists(Path.Combine(compiledFolder, "Doomed.pex")));
            Assert.False(Manager.Scripts.ContainsKey("DOOMED"));
        }

        [Theory]
        [InlineData("en-US", "fr-FR")]
        [InlineData("fr-FR", "en-US")]
        public void BackupsListWithCommentsAndTimesAndRestore(string backupCulture, string restoreCulture)
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(backupCulture);
            try
            {
                // A name per culture, e.g. SavedenUS, keeps the two cases' backups apart in the
                // shared archive.
                string name = "Saved" + backupCulture.Replace("-", "");
                string file = TestGame.WriteScript(name, "first");
                var script = Manager.LoadScript(name);
                // A script whose name ends with this one's: its backups are not this one's.
                TestGame.WriteScript("My" + name, "other");
                Manager.BackupScript(Manager.LoadScript("My" + name), "other");
                // One second of slack on either side, so the stored times need not keep fractions
                // of a second.
                DateTime before = DateTime.Now.AddSeconds(-1);

                Manager.BackupScript(script, "one");
                // So the two backups' times differ and sorting by DateTime puts one before two.
                Thread.Sleep(20);
                TestGame.WriteScript(name, "second");
                Manager.BackupScript(script, "two");

                // The language switch changes the thread's culture between backing up and restoring.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(restoreCulture);
                var backups = Manager.GetBackupList(script).OrderBy(b => b.DateTime).ToArray();
                Assert.Equal(new[] { "one", "two" }, backups.Select(b => b.Comment));
                Assert.All(backups, b => Assert.InRange(b.DateTime, before, DateTime.Now.AddSeconds(1)));

                File.WriteAllText(file, "changed");
                Manager.Restore(backups[0]);
                // Restoring the first backup replaces the changed text with what was saved then.
                Assert.Equal("first", File.ReadAllText(file));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RestoreThatFailsPutsTheSourceBackAndThrowsItsOwnError(bool sourceExists)
        {
            // LockedTrue or LockedFalse, so the two cases use different entries.
            string name = "Locked" + sourceExists;
            string file = Path.Combine(TestGame.Source, name + ".psc");
            if (sourceExists)
                File.WriteAllText(file, "current");
            string archive = Path.Combine(TestGame.Source, "TALLALIA_Backup.zip");
            string entry = "[01_02_2026|10_00_0|0] " + name + ".psc";
            // Opened when it exists, so backups that other tests saved stay in the archive.
            using (var zip = File.Exists(archive) ? ZipFile.Read(archive) : new ZipFile())
            {
                // An entry that can't be extracted without its password.
                zip.Password = "unknown";
                zip.AddEntry(entry, "backed up");
                zip.Save(archive);
            }

            // The password error from extracting reaches the caller as it is.
            Assert.Throws<BadPasswordException>(() => Manager.Restore(new BackupEntry(entry, name, "", DateTime.Now)));
            Assert.Equal(sourceExists, File.Exists(file));
            if (sourceExists)
                Assert.Equal("current", File.ReadAllText(file));
            // No set-aside copy of the source is left, whether or not the source existed.
            Assert.False(File.Exists(file + ".old"));
        }
    }
}
