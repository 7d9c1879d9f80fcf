using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ProjectPuzzle.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMenuOverTheBackgroundPlaysMenuMusicAndLoadsSavedScores()
        {
            using (GameHarness harness = new GameHarness())
            {
                TopTenList saved = new TopTenList();
                saved.Name0 = "SAV";
                saved.Score0 = 1234;
                new SaveGameStorage().Save(saved, new StorageDevice(), true);
                GameVariables.HIGH_SCORE_ENTRY[0] = new TopTenEntry();

                harness.Start();

                Assert.Collection(harness.Screens,
                    s => Assert.IsType<BackgroundScreen>(s),
                    s => Assert.IsType<MainMenuScreen>(s));
                Assert.NotNull(GameVariables.audioEngine);
                Assert.NotNull(GameVariables.waveBank);
                Assert.NotNull(GameVariables.soundBank);
                Assert.True(GameVariables.menuMusic.IsPlaying);
                Assert.False(GameVariables.gameMusic.IsPlaying);
                Assert.Equal("Music", GameVariables.musicCategory.Name);
                Assert.Equal("SAV", GameVariables.HIGH_SCORE_ENTRY[0].Name);
                Assert.Equal(1234UL, GameVariables.HIGH_SCORE_ENTRY[0].Score);
            }
        }
    }
}
