using System.Linq;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace TorteRa.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainMenuOverTheTitleWithLoadedSettings()
        {
            TestGame.Run(() =>
            {
                Assert.Equal(1280, TestGame.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, TestGame.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.NotNull(MyStorageDevice.Device);
                Assert.NotNull(Globals.Options);
                Assert.Equal(Constants.NumberOfSaveSlots, Globals.SaveSlots.Count);
                Assert.NotNull(Globals.HighScores);
                Assert.Equal(2, Globals.LastLevel);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.True(Globals.MenuMain.ShowGameTitleAndDrawMenuBelow);
                Assert.Equal(new[] { "New Game", "Unlock Full Game", "High Scores", "Options", "Help", "Credits", "Exit" },
                    Globals.MenuMain.MenuItems.Select(item => item.Text));
            });
        }
    }
}
