/*
 * Checks what the shared harness captured when the game started: the screen stack, the audio
 * objects, which music was playing, and the solo high-score entry loaded from saved data.
 */
using Xunit;

namespace ProjectPuzzle.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameHarness m_Harness;

        public StartTests(GameHarness harness)
        {
            // Reset is not called, since most assertions read values recorded at start-up.
            m_Harness = harness;
        }

        [Fact]
        public void StartShowsTheMenuOverTheBackgroundPlaysMenuMusicAndLoadsSavedScores()
        {
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, m_Harness.ScreensAtStart);
            Assert.NotNull(GameVariables.audioEngine);
            Assert.NotNull(GameVariables.waveBank);
            Assert.NotNull(GameVariables.soundBank);
            Assert.True(m_Harness.MenuMusicPlayingAtStart);
            Assert.False(m_Harness.GameMusicPlayingAtStart);
            Assert.Equal("Music", GameVariables.musicCategory.Name);
            Assert.Equal(GameHarness.SavedName, m_Harness.SoloEntryAtStart.Name);
            Assert.Equal(GameHarness.SavedScore, m_Harness.SoloEntryAtStart.Score);
        }
    }
}
