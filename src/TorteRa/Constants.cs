/*
 * Game-wide compile-time values: file names and format header, screen and safe-area sizes, volume
 * scaling, menu timing, save and high-score limits, and the brick grid, paddle, ball and scoring
 * tuning used during play.
 */
using System;
using Microsoft.Xna.Framework;

namespace TorteRa
{
    public class Constants
    {
        public const int GameVersionMajor = 1;
        public const int GameVersionMinor = 0;

        public const int FileFormatVersionMajor = 1;
        public const int FileFormatVersionMinor = 0;
        public const string FileFormatHeader = "BLOCK_DESTRUCTION_LEVEL";

        public const string LevelsDirectory = "Levels";
        public const string LevelsExtension = ".brl";
        public const string LevelBackgroundsExtension = ".jpg";
        public const string SaveSlotsFileName = "SaveSlots.dat";
        public const string OptionsFileName = "Options.dat";
        public const string HighScoresFileName = "HighScores.dat";

        public const int LevelFilesNumberWidth = 3;

        public const int StandardFramesPerSecond = 60;

        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        public const int HorizontalSafeArea = 100;
        public const int VerticalSafeArea = 58;

        /// <summary>
        /// Volume settings count in bars; COptions divides the bar count by this value to get a
        /// fraction between 0 and 1.
        /// </summary>
        public const int TotalVolumeBars = 30;

        public const float SoundEffectBaseVolume = 0.45f;
        public const float MediaPlayerBaseVolume = 0.45f;
        public const int NumberOfSongs = 7;

        /// <summary>
        /// CheckHighScore keeps the high-score table at no more than this many entries.
        /// </summary>
        public const int MaxHighScoresCount = 10;

        /// <summary>
        /// An angle step of pi/20, so a full circle takes 40 steps.
        /// </summary>
        public const double MenuAnimationAngleVelocity = Math.PI / 20;
        public const double MenuAnimationRadius = 2;

        public const int WaitToRepeatKeyShortPause = 15;
        public const int MenuWaitToRepeatKeyLongPause = 25;
        public const int MenuWaitToRepeatKeyShortPause = 5;

        /// <summary>
        /// LoadSaveSlots creates this many empty slots when no saved file can be read.
        /// </summary>
        public const int NumberOfSaveSlots = 5;
        public const int StartingLives = 5;
        public const int ScoreLEDDigits = 8;

        public const int BrickHeight = 24;
        public const int BrickWidth = 48;
        public const int BorderSize = 24;
        public const int ShadowDistance = 10;
        public const float ShadowAlphaFloat = 0.6f;

        public const int GameplayAreaUpAndDownFrames = 100;
        public const int GeneralFadeFrames = 50;

        public const int LEDNumberHeight = 40;

        public const int GridBrickWidth = 16;
        public const int GridBrickHeight = 29;
        public const int RealLevelGridBrickWidth = 14;
        public const int RealLevelGridBrickHeight = 20; // standard number of bricks of each level (can level have less)
        public const int PaddleGridY = 24;
        public const int BottomBorderGridY = 25;
        /// <summary>
        /// Half a brick to the left: -48 / 2 = -24 pixels.
        /// </summary>
        public const int GridStartX = -BrickWidth / 2;
        public const int GridStartY = 0;

        public const int GameplayAreaX = 120; // This puts the left border of the play area at -24 pixels with respect to the ball position

        public const float MaxPaddleSpeed = 12; // In pixels per frame

        public const int BallTextureSize = 17;
        public const int BallCollisionRadius = 5;
        public const int LaserShotImageOffset = 1; // Used to visually align shots to the barrel, because of black margins in the image

        public const int LaserShotSpeed = 15;
        public const int LaserShotsIntervalFrames = 30;

        /// <summary>
        /// The paddle radius starts at one brick width (48) and changes in steps of 12, between 24
        /// and 72.
        /// </summary>
        public const int PaddleStartingRadius = BrickWidth;
        public const int PaddleRadiusChange = BrickWidth / 4;
        public const int PaddleMinRadius = BrickWidth / 2;
        public const int PaddleMaxRadius = BrickWidth * 3 / 2;

        public const int BallSpeedChange = 1;

        public const int BonusLengthSeconds = 16;
        public const int MaxAproxNumberOfBalls = 100;

        public const float BallsLevelSpeedOnFirstLevel = 4f;
        /// <summary>
        /// Ball speed rises from 4 on the first level to 4 + 3 = 7 on the last.
        /// </summary>
        public const float BallsLevelSpeedOnLastLevel = BallsLevelSpeedOnFirstLevel + 3f;

        public const int FirstLevel = 1;

        public const int PointsPerBlock = 25;
    }
}
