/*
 * Checks that ReadGamePathForRegistry takes the SteamPath setting: an existing folder raises
 * GamePathFound and sets GamePath and DataPath (<game>/Data), and a missing one raises
 * GamePathNotFound. SteamPath is put back to the test game in finally, since every test shares it.
 */
using System.IO;
using TALLALIA.Properties;
using Xunit;

namespace TALLALIA.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ReadGamePathTakesTheSteamPathSettingWhenTheFolderExists()
        {
            string game = TestGame.Path;
            bool found = false, notFound = false;
            Core.Instance.GamePathFound += (s, e) => found = true;
            Core.Instance.GamePathNotFound += (s, e) => notFound = true;
            try
            {
                Settings.Default["SteamPath"] = game;
                Core.Instance.ReadGamePathForRegistry();
                Assert.True(found);
                Assert.Equal(game, Core.Instance.GamePath);
                Assert.Equal(Path.Combine(game, "Data"), Core.Instance.DataPath);

                Settings.Default["SteamPath"] = Path.Combine(game, "missing");
                Core.Instance.ReadGamePathForRegistry();
                Assert.True(notFound);
                // A missing folder keeps the last found GamePath rather than clearing it.
                Assert.Equal(game, Core.Instance.GamePath);
            }
            finally
            {
                Settings.Default["SteamPath"] = game;
            }
        }
    }
}
