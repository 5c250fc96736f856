/*
 * Checks game rules by calling Gameplay's update steps directly instead of whole frames: ball
 * bounces off borders and bricks, the red ball, paddle angles and the sticky paddle, size and
 * speed bonuses, multiball, score and lives limits, the high score table, a damaged options file
 * and the level reader. OneBrick and Ball build a bare scene with one ball placed and aimed by
 * hand, MoveBall steps UpdateBalls until the ball turns vertically, and Catch applies a bonus at
 * once without a falling capsule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    public class RulesTests
    {
        // A level with only its borders and the given brick, at grid column 7, row 10, and one free ball.
        static CBrick OneBrick(EBrickCode code)
        {
            StartLevel(new CSaveSlot());
            Gameplay.Bricks.RemoveAll(brick => brick.Code != EBrickCode.Border);
            CBrick result = new CBrick(Gameplay.CreateBrickRectangle(7, 10), code);
            Gameplay.Bricks.Add(result);
            // A free ball lets UpdateBalls move it.
            Gameplay.Balls.Single().IsStuckToPaddle = false;
            return result;
        }

        static CBall Ball(float x, float y, float speedX, float speedY)
        {
            CBall ball = Gameplay.Balls.Single();
            ball.Position = new Vector2(x, y);
            ball.SpeedVector = new Vector2(speedX, speedY);
            return ball;
        }

        // The ball moves for the given frames, or until its vertical direction turns.
        static void MoveBall(CBall ball, int frames)
        {
            float speedY = ball.SpeedVector.Y;
            // Stopping on the turn keeps the ball from moving on and hitting something else after
            // its bounce.
            for (int i = 0; i < frames && Math.Sign(ball.SpeedVector.Y) == Math.Sign(speedY); i++) Gameplay.UpdateBalls();
        }

        static void Catch(EBonusCode code)
        {
            // Bricks[0] only gives the bonus a brick to come from; the list must not be empty.
            Gameplay.ApplyBonusCode(new CBonus(code, Gameplay.Bricks[0], Vector2.Zero));
        }

        [Fact]
        public void TheBallBouncesOffBordersAndUnbreakableBricks()
        {
            Run(() =>
            {
                CBrick brick = OneBrick(EBrickCode.Unbreakable);
                // Starts 15 pixels into grid column 1, moving left at 4 per frame; within 10
                // updates it must have bounced off the left border.
                CBall ball = Ball(Gameplay.GetBrickX(1) + 15, 400, -4, -1);
                for (int i = 0; i < 10; i++) Gameplay.UpdateBalls();
                Assert.True(ball.SpeedVector.X > 0);

                // The same check against the top border, moving up at 4 per frame.
                ball = Ball(300, Gameplay.GetBrickY(1) + 15, 1, -4);
                MoveBall(ball, 10);
                Assert.True(ball.SpeedVector.Y > 0);

                // Starting 20 pixels below the brick at 4 per frame, the ball reaches it in about
                // five updates, well inside the 20 allowed.
                ball = Ball(brick.Rectangle.Center.X, brick.Rectangle.Bottom + 20, 0.5f, -4);
                MoveBall(ball, 20);
                Assert.True(ball.SpeedVector.Y > 0);
                Assert.Contains(brick, Gameplay.Bricks);
                Assert.Equal(0, Gameplay.Score);
            });
        }

        [Fact]
        public void BreakableBricksBreakForPointsAndWhiteOnesTurnBlackFirst()
        {
            Run(() =>
            {
                CBrick brick = OneBrick(EBrickCode.White);
                CBall ball = Ball(brick.Rectangle.Center.X, brick.Rectangle.Bottom + 20, 0.5f, -4);
                MoveBall(ball, 20);
                Assert.True(ball.SpeedVector.Y > 0);
                Assert.Contains(brick, Gameplay.Bricks);
                // The first hit turns a white brick black, keeps it and gives no points.
                Assert.Equal(EBrickCode.Black, brick.Code);
                Assert.Equal(0, Gameplay.Score);

                ball = Ball(brick.Rectangle.Center.X, brick.Rectangle.Bottom + 20, 0.5f, -4);
                MoveBall(ball, 20);
                Assert.True(ball.SpeedVector.Y > 0);
                Assert.DoesNotContain(brick, Gameplay.Bricks);
                // The second hit breaks it and scores PointsPerBlock.
                Assert.Equal(Constants.PointsPerBlock, Gameplay.Score);
            });
        }

        [Fact]
        public void TheRedBallGoesThroughBreakableBricks()
        {
            Run(() =>
            {
                CBrick brick = OneBrick(EBrickCode.White);
                Gameplay.Bonus_RedBall = true;
                CBall ball = Ball(brick.Rectangle.Center.X, brick.Rectangle.Bottom + 20, 0.5f, -4);
                MoveBall(ball, 20);
                // The red ball keeps moving up through the brick while still breaking it and
                // scoring.
                Assert.True(ball.SpeedVector.Y < 0);
                Assert.DoesNotContain(brick, Gameplay.Bricks);
                Assert.Equal(Constants.PointsPerBlock, Gameplay.Score);
            });
        }

        [Fact]
        public void ThePaddleSendsTheBallAtAnAngleFromWhereItHitsOrHoldsItWhenSticky()
        {
            Run(() =>
            {
                OneBrick(EBrickCode.Red);
                float speed = Gameplay.BallsCurrentSpeed;
                Vector2 middle = Gameplay.GetBottomCollisionWithPaddleSpeedVector(0);
                Vector2 edge = Gameplay.GetBottomCollisionWithPaddleSpeedVector(Gameplay.PaddleRadius);
                // Every bounce keeps the ball's current speed; only the angle changes with where
                // it hits.
                Assert.Equal(speed, middle.Length(), 3);
                Assert.Equal(speed, edge.Length(), 3);
                Assert.True(middle.Y < 0 && edge.Y < 0);
                // Even a hit in the middle sends the ball slightly to the right, since the cosine
                // of this angle is positive.
                Assert.Equal(Math.Cos(1.3659098493868667) * speed, middle.X, 3);
                // A hit at the right edge leaves at PI / 10 from horizontal.
                Assert.Equal(Math.Cos(Math.PI / 10) * speed, edge.X, 3);
                // A hit two radii to the left gives the mirror of the edge angle, so offsets past
                // the edge are held at it.
                Assert.Equal(-edge.X, Gameplay.GetBottomCollisionWithPaddleSpeedVector(-Gameplay.PaddleRadius * 2).X, 3);

                CBall ball = Ball(Gameplay.PaddlePosition.X - 40, Gameplay.PaddlePosition.Y - 20, 0, 4);
                MoveBall(ball, 10);
                Assert.True(ball.SpeedVector.Y < 0);
                // A ball landing 40 pixels left of centre goes up and to the left faster than half
                // its speed.
                Assert.True(ball.SpeedVector.X < -speed / 2);

                Gameplay.Bonus_StickyPaddle = true;
                ball = Ball(Gameplay.PaddlePosition.X + 10, Gameplay.PaddlePosition.Y - 20, 0, 4);
                MoveBall(ball, 10);
                // With the sticky paddle, a ball landing on it stays on it.
                Assert.True(ball.IsStuckToPaddle);
            });
        }

        [Fact]
        public void PaddleAndSpeedBonusesStayInTheirBounds()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot());
                for (int i = 0; i < 5; i++) Catch(EBonusCode.ExpandPaddle);
                // Five catches stop at the largest radius; PaddleNewRadius is the target and
                // PaddleRadius grows toward it.
                Assert.Equal(Constants.PaddleMaxRadius, Gameplay.PaddleNewRadius);
                // Thirty growth steps let the actual radius reach the target.
                for (int i = 0; i < 30; i++) Gameplay.UpdatePaddleGrowth();
                Assert.Equal(Constants.PaddleMaxRadius, Gameplay.PaddleRadius);
                for (int i = 0; i < 5; i++) Catch(EBonusCode.ReducePaddle);
                Assert.Equal(Constants.PaddleMinRadius, Gameplay.PaddleNewRadius);

                float normal = Gameplay.BallsCurrentSpeed;
                Catch(EBonusCode.Faster);
                Catch(EBonusCode.Faster);
                Assert.Equal(EBallsSpeedState.Fast, Gameplay.BallsCurrentSpeedState);
                // Speed states are one unit apart and capped: two Faster catches give normal + 1,
                // not + 2, and the balls' own speed changes at once.
                Assert.Equal(normal + 1, Gameplay.BallsCurrentSpeed);
                Assert.Equal(normal + 1, Gameplay.Balls.Single().SpeedVector.Length(), 3);
                Catch(EBonusCode.Slower);
                Assert.Equal(EBallsSpeedState.Normal, Gameplay.BallsCurrentSpeedState);
                Catch(EBonusCode.Slower);
                Catch(EBonusCode.Slower);
                // One Slower brings Fast back to Normal, and two more stop at Slow, normal - 1.
                Assert.Equal(EBallsSpeedState.Slow, Gameplay.BallsCurrentSpeedState);
                Assert.Equal(normal - 1, Gameplay.Balls.Single().SpeedVector.Length(), 3);
            });
        }

        [Fact]
        public void MultiballTriplesTheBallsUpToAbout100AndComesAfter16SecondsWithoutBreakingBricks()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot());
                for (int i = 0; i < 60 * Constants.BonusLengthSeconds; i++) Gameplay.UpdateMultiballIfNoBreakingBricks();
                // A ball stuck to the paddle does not count, so no multiball comes.
                Assert.Single(Gameplay.Balls);

                Gameplay.Balls.Single().IsStuckToPaddle = false;
                for (int i = 0; i < 60 * Constants.BonusLengthSeconds; i++) Gameplay.UpdateMultiballIfNoBreakingBricks();
                // With the ball free, BonusLengthSeconds of updates without breaking bricks triple
                // 1 ball into 3.
                Assert.Equal(3, Gameplay.Balls.Count);
                Catch(EBonusCode.Multiball);
                Assert.Equal(9, Gameplay.Balls.Count);
                for (int i = 0; i < 3; i++) Catch(EBonusCode.Multiball);
                int balls = Gameplay.Balls.Count;
                // Each catch triples, 3 to 9 to 27 to 81, then the count is held near
                // MaxAproxNumberOfBalls, at most one over.
                Assert.InRange(balls, Constants.MaxAproxNumberOfBalls, Constants.MaxAproxNumberOfBalls + 1);
                Catch(EBonusCode.Multiball);
                Assert.Equal(balls, Gameplay.Balls.Count);
            });
        }

        [Fact]
        public void ScoreAndLivesStayWithinTheirLimits()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot());
                Catch(EBonusCode.Plus100Points);
                Catch(EBonusCode.Minus500Points);
                // Plus 100 then minus 500 stops at 0, not -400.
                Assert.Equal(0, Gameplay.Score);
                Gameplay.Score = long.MaxValue;
                // The score setter caps at long.MaxValue / 2.
                Assert.Equal(long.MaxValue / 2, Gameplay.Score);
                Gameplay.Lives = -3;
                Assert.Equal(0, Gameplay.Lives);
                Gameplay.Lives = long.MaxValue;
                // Lives are held between 0 and int.MaxValue even when given a long.
                Assert.Equal(int.MaxValue, Gameplay.Lives);
            });
        }

        [Fact]
        public void HighScoresAreKeptInOrderAndOnlyTheTenBest()
        {
            Run(() =>
            {
                Globals.HighScores = new List<CHighScore>();
                // A score of 0 does not qualify.
                Assert.False(Globals.CheckHighScore(true, 1, 1, 0, false, "Nobody"));
                foreach (int score in new[] { 500, 900, 100, 700, 300, 1000, 200, 800, 400, 600 })
                    Assert.True(Globals.CheckHighScore(true, 1, 1, score, false, "P" + score));
                // Ten scores given in any order are kept highest first.
                Assert.Equal(new long[] { 1000, 900, 800, 700, 600, 500, 400, 300, 200, 100 }, Globals.HighScores.Select(highScore => highScore.Score));
                Assert.False(Globals.CheckHighScore(true, 1, 1, 50, false, "Low"));
                // With false the call answers whether 650 qualifies but does not add it: had it
                // been added, the list would end at 300, not 200.
                Assert.True(Globals.CheckHighScore(false, 1, 1, 650, false, "Asked"));
                Assert.Equal(10, Globals.HighScores.Count);
                Assert.True(Globals.CheckHighScore(true, 1, 1, 650, false, "Added"));
                Assert.Equal(10, Globals.HighScores.Count);
                // 650 goes after 700 at index 4, and the lowest, 100, drops out.
                Assert.Equal("Added", Globals.HighScores[4].Name);
                Assert.Equal(200, Globals.HighScores.Last().Score);

                Globals.LoadHighScores();
                // Loading again reads the same order, so CheckHighScore saved the table.
                Assert.Equal("Added", Globals.HighScores[4].Name);
            });
        }

        [Fact]
        public void ADamagedSaveFileLoadsAsTheDefaultsAndIsSavedOverAfterwards()
        {
            Run(() =>
            {
                string file = Path.Combine(SaveFolder, Texts.GameName, Constants.OptionsFileName);
                File.WriteAllText(file, "not XML");
                Globals.LoadOptions();
                // A damaged options file loads the defaults, full sound volume.
                Assert.Equal(Constants.TotalVolumeBars, Globals.Options.SoundVolumeBars);
                // A save that fails leaves the file closed for the next save and load.
                Assert.ThrowsAny<Exception>(() => Globals.SerializeToFile(Constants.OptionsFileName, new Dictionary<string, int>()));

                Globals.Options.SoundVolumeBars = 7;
                Globals.SaveOptions();
                // The next save writes over the damaged file with valid XML.
                Assert.Contains("<SoundVolumeBars>7</SoundVolumeBars>", File.ReadAllText(file));
                Globals.LoadOptions();
                Assert.Equal(7, Globals.Options.SoundVolumeBars);
            });
        }

        [Fact]
        public void TheLevelReaderRefusesAFileWithAnotherHeader()
        {
            Run(() =>
            {
                MemoryStream file = new MemoryStream();
                // leaveOpen keeps the stream usable after the writer is disposed.
                using (BinaryWriter writer = new BinaryWriter(file, System.Text.Encoding.UTF8, true))
                {
                    writer.Write("SOME_OTHER_FILE");
                    writer.Write(Constants.FileFormatVersionMajor);
                    writer.Write(Constants.FileFormatVersionMinor);
                }
                // Rewinds so the reader starts at the header.
                file.Position = 0;
                Gameplay.Bricks = new List<CBrick>();
                // Throws<Exception> needs exactly Exception, not a subtype, and no brick may be
                // added before the header is refused.
                Assert.Throws<Exception>(() => Gameplay.LoadLevelBricksFromStream(file));
                Assert.Empty(Gameplay.Bricks);
            });
        }
    }
}
