/*
 * Drives the save slot selector through the main menu with scripted pad taps, checking that a
 * chosen slot starts a game at that slot's level, lives and score, and that X resets a slot only
 * after a confirmation. Each test runs its body on the game thread through Run and starts from
 * Reset. Values put into Globals.SaveSlots before the menu opens are what the selector works from,
 * and the reset is checked both in memory and in the file the game wrote.
 */
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    public class SaveSlotTests
    {
        [Fact]
        public void NewGameListsTheSlotsAndStartsTheChosenOneAtItsLevelLivesAndScore()
        {
            Run(() =>
            {
                Reset();
                Globals.SaveSlots[2] = new CSaveSlot { Level = 2, Lives = 3, Score = 1234 };
                SelectMainMenuItem("New Game");
                Assert.Same(Globals.MenuSaveSlotSelector, MenuManager.CurrentMenu);
                Assert.Equal(5, Globals.MenuSaveSlotSelector.MenuItems.Count);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

                SelectMainMenuItem("New Game");
                // The index is set explicitly, so the two Down taps that follow land on index 2,
                // the slot filled above, wherever the selector was left.
                Globals.MenuSaveSlotSelector.SelectedIndex = 0;
                Tap(Down);
                Tap(Down);
                Tap(A);
                // Confirming a slot closes every menu and begins the game's fade-out from the
                // background.
                Assert.Null(MenuManager.CurrentMenu);
                Assert.Equal(EGameplayState.BackgroundFadeOut, Gameplay.GameplayState);
                // Same checks that the game holds the very slot object from Globals.SaveSlots, not
                // an equal one.
                Assert.Same(Globals.SaveSlots[2], Gameplay.SaveSlot);
                Assert.Equal(2, Gameplay.CurrentLevel);
                Assert.Equal(3, Gameplay.Lives);
                Assert.Equal(1234, Gameplay.Score);
            });
        }

        [Fact]
        public void XAsksBeforeResettingTheSelectedSlotAndSavesIt()
        {
            Run(() =>
            {
                Reset();
                Globals.SaveSlots[0] = new CSaveSlot { Level = 2, Lives = 1, Score = 900, GameCompleted = true };
                SelectMainMenuItem("New Game");
                Globals.MenuSaveSlotSelector.SelectedIndex = 0;
                Tap(X);
                Assert.IsType<CMenuResetSaveSlot>(MenuManager.CurrentMenu);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuSaveSlotSelector, MenuManager.CurrentMenu);
                // Backing out with B leaves the slot untouched.
                Assert.Equal(2, Globals.SaveSlots[0].Level);

                Tap(X);
                Tap(A);
                Assert.Same(Globals.MenuSaveSlotSelector, MenuManager.CurrentMenu);
                Assert.Equal(Constants.FirstLevel, Globals.SaveSlots[0].Level);
                Assert.Equal(Constants.StartingLives, Globals.SaveSlots[0].Lives);
                Assert.Equal(0, Globals.SaveSlots[0].Score);
                Assert.False(Globals.SaveSlots[0].GameCompleted);
                // Reading the file back shows the reset was written to disk, not only applied in
                // memory.
                Assert.Equal(Constants.FirstLevel, SavedSlots()[0].Level);
                Assert.False(SavedSlots()[0].GameCompleted);
            });
        }
    }
}
