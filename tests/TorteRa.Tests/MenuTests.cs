/*
 * Steps the menus through TestGame's Run, Reset, Tap, Frame(s) and Draw, and after each step
 * checks which menu is current, which item is selected and what Globals hold. All tests share one
 * game and its static state, so every test but the first calls Reset before it starts; the first
 * checks values recorded at start and only then resets. Trial mode and message boxes come from the
 * GamerServices stub: trial stays on until a test clears Guide.SimulateTrialMode, and a message
 * box is seen only as the "title: text" line the stub writes to standard output.
 */
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMainMenuOverTheTitleWithLoadedSettings()
        {
            Run(() =>
            {
                Assert.Equal(1280, Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.NotNull(MyStorageDevice.Device);
                Assert.NotNull(Globals.Options);
                Assert.Equal(Constants.NumberOfSaveSlots, Globals.SaveSlots.Count);
                Assert.NotNull(Globals.HighScores);
                // Two levels in all: PlayTests reaches the congratulations menu after clearing
                // level 2.
                Assert.Equal(2, Globals.LastLevel);
                // These three values are asserted before Reset, so they show what the first start
                // left.
                Assert.Equal(MediaState.Playing, MusicAtStart);
                Assert.Same(Globals.MenuMain, MenuAtStart);
                // "Unlock Full Game" is listed because the stub keeps the game in trial mode; the
                // high score test shows it disappear once trial is off.
                Assert.Equal(new[] { "New Game", "Unlock Full Game", "High Scores", "Options", "Help", "Credits", "Exit" }, MenuItemsAtStart);
                Reset();
                Assert.True(Globals.MenuMain.ShowGameTitleAndDrawMenuBelow);
                Draw();
            });
        }

        [Fact]
        public void MainMenuMovesWrapsRepeatsSkipsDisabledItemsAndRunsTheSelectedOne()
        {
            Run(() =>
            {
                Reset();
                CMenuMain menu = Globals.MenuMain;
                Assert.Equal(0, menu.SelectedIndex);
                // At index 0, Up wraps to the last item.
                Tap(Up);
                Assert.Equal(menu.MenuItems.Count - 1, menu.SelectedIndex);
                // From the last item, Down wraps back to 0.
                Tap(Down);
                Assert.Equal(0, menu.SelectedIndex);
                // Sixteen held frames of Down move the cursor twice, once on the press and once by
                // repeat: 0 to 2.
                Frames(16, Down);
                Assert.Equal(2, menu.SelectedIndex);
                // An empty input frame releases Down, so the next Tap is seen as a new press and
                // not as part of the hold.
                Frame(new SInputState());
                menu.MenuItems[3].Disabled = true;
                // From 2, Down skips disabled item 3 ("Options") and stops at 4, "Help", so A
                // opens the help menu.
                Tap(Down);
                Assert.Equal(4, menu.SelectedIndex);
                Tap(A);
                Assert.IsType<CMenuHelpItems>(MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void HelpAndCreditsShowAndGoBackWithB()
        {
            Run(() =>
            {
                Reset();
                SelectMainMenuItem("Help");
                Assert.IsType<CMenuHelpItems>(MenuManager.CurrentMenu);
                Assert.Equal(13, Texts.HelpItemsLines.Length);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                SelectMainMenuItem("Credits");
                Assert.IsType<CMenuCredits>(MenuManager.CurrentMenu);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void OptionsChangeVolumesAtOnceAndAreSavedForTheNextStart()
        {
            Run(() =>
            {
                Reset();
                SelectMainMenuItem("Options");
                Assert.Same(Globals.MenuOptions, MenuManager.CurrentMenu);
                Draw();
                Tap(Left);
                // One Left takes one bar off the sound volume, and SoundEffect.MasterVolume
                // follows at once, not on leaving the menu.
                Assert.Equal(29, Globals.Options.SoundVolumeBars);
                Assert.Equal(Globals.Options.SoundVolumeFactor, SoundEffect.MasterVolume);
                // Two hundred held frames bring the volume to 0, and it stops there.
                Frames(200, Left);
                Assert.Equal(0, Globals.Options.SoundVolumeBars);
                Frame(new SInputState());
                Tap(Down);
                // Right at full music volume stays at TotalVolumeBars; the following Left gives
                // 29.
                Tap(Right);
                Assert.Equal(Constants.TotalVolumeBars, Globals.Options.MusicVolumeBars);
                Tap(Left);
                Assert.Equal(29, Globals.Options.MusicVolumeBars);
                // The volume is a float, so it is compared to 3 decimal places.
                Assert.Equal(Globals.Options.MusicVolumeFactor, MediaPlayer.Volume, 3);
                Tap(Down);
                // Right on the vibration item turns vibration off, which assumes it was on.
                Tap(Right);
                Assert.False(Globals.Options.VibrationEnabled);
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

                // Clearing Options and loading again proves that leaving the menu with B wrote all
                // three values to the file.
                Globals.Options = null;
                Globals.LoadOptions();
                Assert.Equal(0, Globals.Options.SoundVolumeBars);
                Assert.Equal(29, Globals.Options.MusicVolumeBars);
                Assert.False(Globals.Options.VibrationEnabled);
                Assert.True(File.Exists(Path.Combine(SaveFolder, Texts.GameName, Constants.OptionsFileName)));
            });
        }

        [Fact]
        public void HighScoresAreANoticeInTrialAndTheTableInTheFullGame()
        {
            Run(() =>
            {
                Reset();
                SelectMainMenuItem("High Scores");
                Assert.IsType<CMenuDemoAdForHighScores>(MenuManager.CurrentMenu);
                Draw();
                // A on the trial notice opens a message box; the stub prints it, so the captured
                // output shows it.
                Assert.Contains("Marketplace: ", ConsoleOutput(() => Tap(A)));
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

                // Turning trial off takes one frame before the main menu drops its unlock item.
                Guide.SimulateTrialMode = false;
                Frame(new SInputState());
                Assert.DoesNotContain(Globals.MenuMain.MenuItems, item => item.Text == Texts.MenuMain_UnlockFullGame);
                // Records a score of 1500 so the full-game table has an entry to draw.
                Globals.CheckHighScore(true, 2, 3, 1500, true, "Ann");
                SelectMainMenuItem("High Scores");
                Assert.IsType<CMenuHighScores>(MenuManager.CurrentMenu);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void UnlockFullGameSaysNoGamerCanBuy()
        {
            Run(() =>
            {
                Reset();
                // The stub's SignedInGamers indexer gives no gamer for any player, so the game
                // shows its can't-buy message box, printed by the stub as title, ": " and text.
                string output = ConsoleOutput(() => SelectMainMenuItem("Unlock Full Game"));
                Assert.Contains(Texts.CantBuyMessageBox_Title + ": " + Texts.CantBuyMessageBox_Text, output);
                // ShowMarketplace does nothing in the stub, so the game stays in trial.
                Assert.True(Globals.IsTrial);
            });
        }

        [Fact]
        public void ExitWaitsForTheSelectSoundThenEndsTheProgram()
        {
            Run(() =>
            {
                Reset();
                bool exiting = false;
                // The Exiting event is the only sign the program ended; it sets the flag checked
                // after the loop.
                Game.Exiting += (sender, e) => exiting = true;
                SelectMainMenuItem("Exit");
                Assert.True(MenuManager.WaitingSoundToExit);
                Assert.NotNull(MenuManager.LastPlayingSound);
                // The select sound plays in real time, not frame time, so frames are spaced 10 ms
                // apart, about two seconds at most.
                for (int i = 0; i < 200 && !exiting; i++)
                {
                    Game.RunOneFrame();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.Equal(SoundState.Stopped, MenuManager.LastPlayingSound.State);
                Assert.True(exiting);
                // The flag outlives this test on the shared game, so it is cleared by hand.
                MenuManager.WaitingSoundToExit = false;
            });
        }
    }
}
