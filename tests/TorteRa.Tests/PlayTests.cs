/*
 * Plays whole levels on the shared test game: the start-up states of a level, paddle movement and
 * launch, capsules, losing lives and game over, saving finished levels, the level selector, the
 * pause menu, the trial limit and pad vibration. Tests set up the case by writing Gameplay's
 * public fields and lists directly, such as removing bricks or setting Score and Lives, then step
 * frames until the game reacts, with FramesUntil bounding each wait. The static helpers work on
 * Gameplay.Bricks and Gameplay.FallingBonuses, and Border and Unbreakable bricks are never counted
 * or removed by them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    public class PlayTests
    {
        static int BreakableBricksLeft()
        {
            return Gameplay.Bricks.Count(brick => brick.Code != EBrickCode.Border && brick.Code != EBrickCode.Unbreakable);
        }

        /// <summary>
        /// Leaving only Border and Unbreakable bricks lets the following frames finish the level.
        /// </summary>
        static void BreakAllBricks()
        {
            Gameplay.Bricks.RemoveAll(brick => brick.Code != EBrickCode.Border && brick.Code != EBrickCode.Unbreakable);
        }

        // A capsule falling onto the middle of the paddle.
        static void DropOnPaddle(EBonusCode code)
        {
            // The brick only places the capsule: a 48 by 24 rectangle centred on the paddle, its
            // top 30 pixels above it; with the paddle at (640, 650) it is (616, 620, 48, 24), and
            // the capsule falls straight down.
            CBrick brick = new CBrick(new Rectangle((int)Gameplay.PaddlePosition.X - 24, (int)Gameplay.PaddlePosition.Y - 30, 48, 24), EBrickCode.Red);
            Gameplay.FallingBonuses.Add(new CBonus(code, brick, new Vector2(0, 1)));
            // Waits at most 60 frames for the capsule to be caught.
            FramesUntil(() => Gameplay.FallingBonuses.Count == 0, 60);
        }

        [Fact]
        public void ALevelRisesThenThePaddleMovesAndLaunchesTheBallThatBreaksBricks()
        {
            Run(() =>
            {
                // A background that is no image: the default one is drawn, and the file is closed.
                string background = Path.Combine(AppContext.BaseDirectory, Gameplay.GetLevelBackgroundFileName(Constants.FirstLevel));
                // The background file is written into the output folder with text that is no
                // image, so loading it must fail.
                File.WriteAllText(background, "not an image");
                Reset();
                MenuManager.DisableMenu();
                Gameplay.StartNewGame(new CSaveSlot());
                List<EGameplayState> states = new List<EGameplayState> { Gameplay.GameplayState };
                // Records each state once, in order, for up to 1000 frames until play begins.
                for (int i = 0; i < 1000 && Gameplay.GameplayState != EGameplayState.Playing; i++)
                {
                    Frame(new SInputState());
                    if (states.Last() != Gameplay.GameplayState) states.Add(Gameplay.GameplayState);
                    // Draws twice during the transitions so those states are rendered too.
                    if (i == 60 || i == 200) Draw();
                }
                Assert.Equal(new[] { EGameplayState.BackgroundFadeOut, EGameplayState.LevelTextFadeIn, EGameplayState.LevelTextFadeOut,
                    EGameplayState.GameplayAreaUp, EGameplayState.FadingInGameElements, EGameplayState.Playing }, states);
                Assert.True(Gameplay.GameplayAreaY < 720);
                Assert.Same(Textures.DefaultLevelBackground, Gameplay.LevelBackground);
                // Opening with FileShare.None throws if any handle on the file is still open, so
                // this line checks the game closed it; the file is then deleted.
                File.Open(background, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                File.Delete(background);
                Draw();

                CBall ball = Gameplay.Balls.Single();
                Assert.True(ball.IsStuckToPaddle);
                float paddleX = Gameplay.PaddlePosition.X;
                Frames(5, new SInputState { PaddleLeftButton = true });
                // Five frames of the left button move the paddle 60 pixels, 12 per frame.
                Assert.Equal(paddleX - 60, Gameplay.PaddlePosition.X, 2);
                // A stuck ball follows the paddle's X exactly.
                Assert.Equal(Gameplay.PaddlePosition.X, ball.Position.X);
                Frames(5, new SInputState { ThumbSticksCombinedX = 0.5f });
                // Half stick to the right for five frames moves it 30 pixels back: 6 per frame,
                // half the button speed, from paddleX - 60 to paddleX - 30.
                Assert.Equal(paddleX - 30, Gameplay.PaddlePosition.X, 2);

                Tap(A);
                Assert.False(ball.IsStuckToPaddle);
                Assert.True(ball.SpeedVector.Y < 0);
                int bricks = Gameplay.Bricks.Count;
                FramesUntil(() => Gameplay.Score > 0, 600);
                // Every broken brick gives PointsPerBlock, so the score equals points times bricks
                // removed; a ball falling back down shows it bounced.
                Assert.Equal(Constants.PointsPerBlock * (bricks - Gameplay.Bricks.Count), Gameplay.Score);
                Assert.True(ball.SpeedVector.Y > 0);
                Draw();
            });
        }

        [Fact]
        public void CaughtCapsulesApplyTheirEffectAndTimedOnesEndAfter16Seconds()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot { Lives = 3 });
                DropOnPaddle(EBonusCode.Life);
                // Three lives plus the life capsule make 4.
                Assert.Equal(4, Gameplay.Lives);
                DropOnPaddle(EBonusCode.Plus300Points);
                Assert.Equal(300, Gameplay.Score);

                DropOnPaddle(EBonusCode.Wall);
                Assert.True(Gameplay.Bonus_Wall);
                Assert.Contains(Gameplay.WallBricks[0], Gameplay.Bricks);
                Draw();
                // At 60 frames per second the wall is still up two seconds before
                // BonusLengthSeconds, and gone after two more seconds; with 16 seconds that is 840
                // frames and then 120.
                Frames((Constants.BonusLengthSeconds - 2) * 60);
                Assert.True(Gameplay.Bonus_Wall);
                Frames(2 * 60);
                Assert.False(Gameplay.Bonus_Wall);
                Assert.Empty(Gameplay.ActiveBonuses);
                // The wall bricks leave Bricks when the bonus ends.
                Assert.DoesNotContain(Gameplay.WallBricks[0], Gameplay.Bricks);

                DropOnPaddle(EBonusCode.Laser);
                Assert.True(Gameplay.Bonus_Laser);
                // With the laser, A fires two shots and also launches the stuck ball.
                Tap(A);
                Assert.Equal(2, Gameplay.LaserShots.Count);
                Assert.False(Gameplay.Balls.Single().IsStuckToPaddle);
            });
        }

        [Fact]
        public void LosingTheLastBallTakesALifeAndGameOverPlaysOnOrEndsWithTheHighScore()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot { Lives = 1 });
                Tap(A);
                LoseBall();
                Frame(new SInputState());
                // Losing the last ball with a life left starts the lost-life fade and not game
                // over.
                Assert.Equal(EGameplayState.FadingOutGameElementsAfterLosingLive, Gameplay.GameplayState);
                FramesUntil(() => Gameplay.GameplayState == EGameplayState.Playing, 300);
                // Play goes on with 0 lives; only the next lost ball ends the game.
                Assert.Equal(0, Gameplay.Lives);
                Assert.True(Gameplay.Balls.Single().IsStuckToPaddle);

                Gameplay.Score = 700;
                Tap(A);
                LoseBall();
                FramesUntil(() => MenuManager.CurrentMenu is CMenuGameOver, 300);
                Draw();
                // A on the game over menu plays on from a new start: no menu, score 0 and
                // StartingLives lives.
                Tap(A);
                Assert.Null(MenuManager.CurrentMenu);
                Assert.Equal(0, Gameplay.Score);
                Assert.Equal(Constants.StartingLives, Gameplay.Lives);

                FramesUntil(() => Gameplay.GameplayState == EGameplayState.Playing, 300);
                Gameplay.Lives = 0;
                Gameplay.Score = 1000000;
                Tap(A);
                LoseBall();
                FramesUntil(() => MenuManager.CurrentMenu is CMenuGameOver, 300);
                Tap(B);
                // B asks for a name through the Guide stub, which stays visible until a frame runs
                // GamerServicesComponent.Update.
                Assert.True(Guide.IsVisible);
                TestGame.Game.RunOneFrame();
                Assert.False(Guide.IsVisible);
                Assert.IsType<CMenuHighScores>(MenuManager.CurrentMenu);
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
                // The stub hands back the dialog's default text unchanged, and the entry is
                // expected under "Player One".
                Assert.Contains(Globals.HighScores, highScore => highScore.Name == "Player One" && highScore.Score == 1000000);
                Tap(A);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void FinishedLevelsAreSavedAndTheCompletedGameOpensTheLevelSelector()
        {
            Run(() =>
            {
                Globals.SaveSlots[4] = new CSaveSlot();
                StartLevel(Globals.SaveSlots[4]);
                // Full game, so the trial limit does not stop level 2 and the high score table is
                // shown.
                Guide.SimulateTrialMode = false;
                Gameplay.Score = 2000000;
                BreakAllBricks();
                // The level number has already moved to 2 when the saving menu appears.
                FramesUntil(() => MenuManager.CurrentMenu is CMenuSavingGame, 400);
                Assert.Equal(2, Gameplay.CurrentLevel);
                Draw();
                FramesUntil(() => MenuManager.CurrentMenu == null, 400);
                Assert.Equal(2, Globals.SaveSlots[4].Level);
                Assert.Equal(2000000, Globals.SaveSlots[4].Score);
                // SavedSlots reads the slots back, checking the file as well as the in-memory
                // slot.
                Assert.Equal(2, SavedSlots()[4].Level);

                FramesUntil(() => Gameplay.GameplayState == EGameplayState.Playing, 1000);
                BreakAllBricks();
                // Level 2 is the last one, so clearing it opens the congratulations menu and marks
                // the slot completed.
                FramesUntil(() => MenuManager.CurrentMenu is CMenuCongratulations, 1000);
                Assert.True(Gameplay.SaveSlot.GameCompleted);
                Draw();
                Tap(A);
                // The extra frame runs GamerServicesComponent.Update, which finishes any pending
                // name dialog before the high score table shows.
                TestGame.Game.RunOneFrame();
                Assert.IsType<CMenuHighScores>(MenuManager.CurrentMenu);
                Assert.True(Globals.HighScores[0].GameCompleted);
                Tap(A);

                SelectMainMenuItem("New Game");
                Globals.MenuSaveSlotSelector.SelectedIndex = 4;
                // A completed slot opens the level selector instead of starting a level.
                Tap(A);
                Assert.IsType<CMenuLevelSelector>(MenuManager.CurrentMenu);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuSaveSlotSelector, MenuManager.CurrentMenu);
                Tap(A);
                // Two Lefts then Right end on level 2, while Right then Left below end on level 1,
                // whether the selector clamps or wraps between levels 1 and 2.
                Tap(Left);
                Tap(Left);
                Tap(Right);
                Tap(A);
                Assert.Equal(2, Gameplay.CurrentLevel);

                Reset();
                Globals.MenuSaveSlotSelector.Show();
                Tap(A);
                Tap(Right);
                Tap(Left);
                Tap(A);
                Assert.Equal(1, Gameplay.CurrentLevel);
                // A started level begins with BackgroundFadeOut, the first state recorded in the
                // first test.
                Assert.Equal(EGameplayState.BackgroundFadeOut, Gameplay.GameplayState);
            });
        }

        [Fact]
        public void StartPausesWithContinueAndAsksBeforeQuittingTheGame()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot());
                // Start during play opens the main menu with "Continue Game" selected.
                Tap(Start);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.Equal(Texts.MenuMain_ContinueGame, Globals.MenuMain.MenuItems[Globals.MenuMain.SelectedIndex].Text);
                Draw();
                Tap(B);
                Assert.Null(MenuManager.CurrentMenu);
                Tap(Start);
                // A second Start closes the pause menu again.
                Tap(Start);
                Assert.Null(MenuManager.CurrentMenu);
                Tap(Start);
                Tap(A);
                Assert.Null(MenuManager.CurrentMenu);

                Tap(Start);
                SelectMainMenuItem("Exit");
                // Exit during a game asks first; only A goes on to the exit sound.
                Assert.IsType<CMenuExitConfirmation>(MenuManager.CurrentMenu);
                Draw();
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                SelectMainMenuItem("Exit");
                Tap(A);
                Assert.True(MenuManager.WaitingSoundToExit);
                MenuManager.WaitingSoundToExit = false;

                // The game is still in progress, so New Game also asks; B keeps it playing and A
                // ends it and opens the save slot selector.
                Globals.MenuMain.Show();
                SelectMainMenuItem("New Game");
                Assert.IsType<CMenuNewGameConfirmation>(MenuManager.CurrentMenu);
                Tap(B);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
                Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
                SelectMainMenuItem("New Game");
                Tap(A);
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
                Assert.Same(Globals.MenuSaveSlotSelector, MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void TrialStopsLevel2WhenTwoThirdsOfItsBricksAreGone()
        {
            Run(() =>
            {
                // A default save slot, so the game is in trial.
                StartLevel(new CSaveSlot { Level = 2 });
                int starting = Gameplay.LevelStartingBricks;
                Assert.Equal(starting, BreakableBricksLeft());
                // Removes bricks until starting / 3 are left, with integer division: 60 starting
                // bricks leave 20, and no menu yet.
                while (BreakableBricksLeft() > starting / 3)
                    Gameplay.Bricks.Remove(Gameplay.Bricks.First(brick => brick.Breakable));
                Frame(new SInputState());
                Assert.Null(MenuManager.CurrentMenu);
                // One brick fewer than a third left, 19 in the example, opens the trial notice.
                Gameplay.Bricks.Remove(Gameplay.Bricks.First(brick => brick.Breakable));
                Frame(new SInputState());
                Assert.IsType<CMenuDemoAdForTrialGameplayLimit>(MenuManager.CurrentMenu);
                Draw();
                // X on the notice tries to buy and prints the can't-buy message box.
                Assert.Contains(Texts.CantBuyMessageBox_Title + ": ", ConsoleOutput(() => Tap(X)));
                Tap(B);
                Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
                Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            });
        }

        [Fact]
        public void LosingABallVibratesThePadOnlyWhenVibrationIsEnabled()
        {
            Run(() =>
            {
                // FramesRemaining is private and static, so it is read and written by reflection.
                FieldInfo framesRemaining = typeof(Vibration).GetField("FramesRemaining", BindingFlags.NonPublic | BindingFlags.Static);
                StartLevel(new CSaveSlot());
                // -1 marks the field, so any new vibration shows as a changed value.
                framesRemaining.SetValue(null, -1);
                Globals.Options.VibrationEnabled = false;
                Tap(A);
                LoseBall();
                Frame(new SInputState());
                Assert.Equal(-1, framesRemaining.GetValue(null));

                FramesUntil(() => Gameplay.GameplayState == EGameplayState.Playing, 300);
                Globals.Options.VibrationEnabled = true;
                Tap(A);
                LoseBall();
                Frame(new SInputState());
                Assert.True((int)framesRemaining.GetValue(null) > 0);
            });
        }
    }
}
