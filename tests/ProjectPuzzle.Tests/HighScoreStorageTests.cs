/*
 * Checks that solo and team high-score tables round-trip through SaveGameStorage on the device the
 * Guide stub returns. Each test instance points XDG_DATA_HOME at a new temporary folder, which the
 * storage device reaches through the local application-data folder. Dispose restores the old value
 * and deletes that folder. Since test parallelisation is turned off for the assembly, no other
 * test sees the changed variable while this one runs.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectPuzzle.Tests
{
    public class HighScoreStorageTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore the variable, which is process-wide and is also set by the
        /// game harness.
        /// </summary>
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string m_DataHome = Path.Combine(Path.GetTempPath(), "puzzle-scores-" + Guid.NewGuid().ToString("N"));

        public HighScoreStorageTests()
        {
            // The storage device keeps its containers under the local application-data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_DataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
            if (Directory.Exists(m_DataHome))
                Directory.Delete(m_DataHome, true);
        }

        [Fact]
        public void SoloAndTeamTablesSavedOnTheGuideDeviceAreReadBackByLoadAll()
        {
            StorageDevice device = null;
            // The stub completes before returning and calls the callback at once, so device is
            // already set when the next line runs.
            IAsyncResult result = Guide.BeginShowStorageDeviceSelector(r => device = Guide.EndShowStorageDeviceSelector(r), null);
            Assert.True(result.IsCompleted);
            Assert.True(device.IsConnected);

            TopTenList solo = new TopTenList();
            solo.Name0 = "ABC";
            solo.Score0 = 4200;
            solo.Level0 = 3;
            solo.Difficulty0 = GameDifficulty.DIFFICULTY_HARD;
            TopTenList team = new TopTenList();
            team.Name0 = "XYZ";
            team.Score0 = 9100;

            SaveGameStorage storage = new SaveGameStorage();
            storage.Save(solo, device, true);
            storage.Save(team, device, false);
            // Emptied first, so the asserted values can only have come from LoadAll.
            GameVariables.HIGH_SCORE_LIST = new TopTenList();
            GameVariables.HIGH_SCORE_LIST_TEAM = new TopTenList();
            storage.LoadAll(device);

            // Both tables were saved, yet exactly one HighScores.xml is expected anywhere under
            // the folder.
            Assert.Single(Directory.GetFiles(m_DataHome, "HighScores.xml", SearchOption.AllDirectories));
            Assert.Equal("ABC", GameVariables.HIGH_SCORE_LIST.Name0);
            Assert.Equal(4200UL, GameVariables.HIGH_SCORE_LIST.Score0);
            Assert.Equal(3UL, GameVariables.HIGH_SCORE_LIST.Level0);
            Assert.Equal(GameDifficulty.DIFFICULTY_HARD, GameVariables.HIGH_SCORE_LIST.Difficulty0);
            Assert.Equal("XYZ", GameVariables.HIGH_SCORE_LIST_TEAM.Name0);
            Assert.Equal(9100UL, GameVariables.HIGH_SCORE_LIST_TEAM.Score0);
        }
    }
}
