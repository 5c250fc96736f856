/*
 * Holds the shared textures and sprite fonts as static fields that menus, the scoreboard and
 * gameplay read directly. LoadContent fills them from a ContentManager and must run before
 * anything draws or measures text. Until then each field is null, and menus such as the options
 * and high-score screens measure MenuSpriteFont inside Show. CBonus.PreloadContent runs first,
 * then each asset is loaded by name. ContentManager caches assets by name, so a repeated load
 * returns the same instance. A missing asset makes Load throw ContentLoadException, which
 * LoadContent does not catch.
 */
namespace TorteRa
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    internal static class Textures
    {
        /// <summary>
        /// Plain black and white textures.
        /// </summary>
        public static Texture2D Black;

        public static Texture2D White;

        /// <summary>
        /// Full-screen images for the title, congratulations and game-over screens.
        /// </summary>
        public static Texture2D Title;

        public static Texture2D Congratulations;

        public static Texture2D GameOver;

        /// <summary>
        /// Controller button icons drawn next to menu labels by DrawButtonWithString. ButtonA to
        /// ButtonY are loaded from assets named Controller_A to Controller_Y, so field names and
        /// asset names differ.
        /// </summary>
        public static Texture2D ButtonA;

        public static Texture2D ButtonB;

        public static Texture2D ButtonX;

        public static Texture2D ButtonY;

        /// <summary>
        /// Loaded from its own asset, Controller_A_BN, separate from ButtonA.
        /// </summary>
        public static Texture2D ButtonA_BN;

        public static Texture2D Controller_Back;

        public static Texture2D Controller_Start;

        public static Texture2D Controller_DPad;

        public static Texture2D Controller_LeftShoulder;

        public static Texture2D Controller_RightShoulder;

        public static Texture2D Controller_LeftThumbstick;

        public static Texture2D BulletSmall;

        public static Texture2D BulletNormal;

        public static Texture2D EmptyProgressBar;

        /// <summary>
        /// Menus measure "0" and "I" in MenuSpriteFont to size number cells and volume bars, so
        /// swapping this font changes panel widths and column positions.
        /// </summary>
        public static SpriteFont MenuSpriteFont;

        public static SpriteFont MenuBoldSpriteFont;

        public static SpriteFont MenuSmallSpriteFont;

        public static SpriteFont MenuSmallBoldSpriteFont;

        public static SpriteFont LevelTextSpriteFont;

        public static SpriteFont ScoreboardBoldSpriteFont;

        public static SpriteFont ScoreboardSmallBoldSpriteFont;

        /// <summary>
        /// Digit image used by Gameplay.DrawLEDNumber for scores in the high-score and save-slot
        /// tables.
        /// </summary>
        public static Texture2D LEDNumbersGreen;

        public static Texture2D GameplayBackground;

        public static Texture2D NoGameplayBackground;

        public static Texture2D ScoreboardLiveEnabled;

        public static Texture2D ScoreboardLiveDisabled;

        /// <summary>
        /// Drawn instead of the level number for a completed game in the high-score and save-slot
        /// tables.
        /// </summary>
        public static Texture2D HappyFace;

        public static Texture2D DefaultLevelBackground;

        public static Texture2D Brick_Unbreakable;

        public static Texture2D Ball;

        public static Texture2D RedBall;

        public static Texture2D FallingBonus;

        public static Texture2D LaserShot;

        /// <summary>
        /// The paddle is assembled from left end, middle and right end pieces. There is a second
        /// set for the laser paddle and a single sticky texture.
        /// </summary>
        public static Texture2D PaddleMiddle;

        public static Texture2D PaddleLeft;

        public static Texture2D PaddleRight;

        public static Texture2D PaddleSticky;

        public static Texture2D PaddleMiddle_Laser;

        public static Texture2D PaddleLeft_Laser;

        public static Texture2D PaddleRight_Laser;

        /// <summary>
        /// One texture per brick colour, alongside Brick_Unbreakable above.
        /// </summary>
        public static Texture2D Brick_Black;

        public static Texture2D Brick_DarkBlue;

        public static Texture2D Brick_DarkPurple;

        public static Texture2D Brick_Green;

        public static Texture2D Brick_LightBlue;

        public static Texture2D Brick_LightPurple;

        public static Texture2D Brick_Orange;

        public static Texture2D Brick_Red;

        public static Texture2D Brick_White;

        public static Texture2D Brick_Yellow;

        /// <summary>
        /// Corner and edge pieces for the playfield border.
        /// </summary>
        public static Texture2D Corner;

        public static Texture2D BorderHorizontal;

        public static Texture2D BorderVertical;

        public static void LoadContent(ContentManager contentManager)
        {
            // Runs before any of the loads below.
            CBonus.PreloadContent();
            Textures.Black = contentManager.Load<Texture2D>("Black");
            Textures.White = contentManager.Load<Texture2D>("White");
            Textures.Title = contentManager.Load<Texture2D>("Title");
            Textures.Congratulations = contentManager.Load<Texture2D>("Congratulations");
            Textures.GameOver = contentManager.Load<Texture2D>("GameOver");
            // Each load assigns one field and none reads another, so the order of these calls
            // carries no dependency.
            Textures.MenuSpriteFont = contentManager.Load<SpriteFont>("MenuSpriteFont");
            Textures.MenuBoldSpriteFont = contentManager.Load<SpriteFont>("MenuBoldSpriteFont");
            Textures.MenuSmallSpriteFont = contentManager.Load<SpriteFont>("MenuSmallSpriteFont");
            Textures.MenuSmallBoldSpriteFont = contentManager.Load<SpriteFont>("MenuSmallBoldSpriteFont");
            Textures.LevelTextSpriteFont = contentManager.Load<SpriteFont>("LevelTextSpriteFont");
            Textures.ScoreboardBoldSpriteFont = contentManager.Load<SpriteFont>("ScoreboardBoldSpriteFont");
            Textures.ScoreboardSmallBoldSpriteFont = contentManager.Load<SpriteFont>("ScoreboardSmallBoldSpriteFont");
            Textures.BulletSmall = contentManager.Load<Texture2D>("BulletSmall");
            Textures.BulletNormal = contentManager.Load<Texture2D>("BulletNormal");
            // Button fields take assets with a Controller_ prefix rather than their own names.
            Textures.ButtonA = contentManager.Load<Texture2D>("Controller_A");
            Textures.ButtonB = contentManager.Load<Texture2D>("Controller_B");
            Textures.ButtonX = contentManager.Load<Texture2D>("Controller_X");
            Textures.ButtonY = contentManager.Load<Texture2D>("Controller_Y");
            Textures.ButtonA_BN = contentManager.Load<Texture2D>("Controller_A_BN");
            Textures.Controller_Back = contentManager.Load<Texture2D>("Controller_Back");
            Textures.Controller_Start = contentManager.Load<Texture2D>("Controller_Start");
            Textures.Controller_LeftThumbstick = contentManager.Load<Texture2D>("Controller_LeftThumbstick");
            Textures.Controller_DPad = contentManager.Load<Texture2D>("Controller_DPad");
            Textures.Controller_LeftShoulder = contentManager.Load<Texture2D>("Controller_LeftShoulder");
            Textures.Controller_RightShoulder = contentManager.Load<Texture2D>("Controller_RightShoulder");
            Textures.EmptyProgressBar = contentManager.Load<Texture2D>("EmptyProgressBar");
            Textures.ScoreboardLiveEnabled = contentManager.Load<Texture2D>("ScoreboardLiveEnabled");
            Textures.ScoreboardLiveDisabled = contentManager.Load<Texture2D>("ScoreboardLiveDisabled");
            Textures.LEDNumbersGreen = contentManager.Load<Texture2D>("LEDNumbersGreen");
            Textures.NoGameplayBackground = contentManager.Load<Texture2D>("NoGameplayBackground");
            Textures.GameplayBackground = contentManager.Load<Texture2D>("GameplayBackground");
            Textures.DefaultLevelBackground = contentManager.Load<Texture2D>("DefaultLevelBackground");
            Textures.HappyFace = contentManager.Load<Texture2D>("HappyFace");
            Textures.Ball = contentManager.Load<Texture2D>("Ball");
            Textures.RedBall = contentManager.Load<Texture2D>("RedBall");
            Textures.FallingBonus = contentManager.Load<Texture2D>("FallingBonus");
            Textures.LaserShot = contentManager.Load<Texture2D>("LaserShot");
            Textures.Corner = contentManager.Load<Texture2D>("Corner");
            Textures.BorderHorizontal = contentManager.Load<Texture2D>("BorderHorizontal");
            Textures.BorderVertical = contentManager.Load<Texture2D>("BorderVertical");
            Textures.PaddleMiddle = contentManager.Load<Texture2D>("PaddleMiddle");
            Textures.PaddleLeft = contentManager.Load<Texture2D>("PaddleLeft");
            Textures.PaddleRight = contentManager.Load<Texture2D>("PaddleRight");
            Textures.PaddleMiddle_Laser = contentManager.Load<Texture2D>("PaddleMiddle_Laser");
            Textures.PaddleLeft_Laser = contentManager.Load<Texture2D>("PaddleLeft_Laser");
            Textures.PaddleRight_Laser = contentManager.Load<Texture2D>("PaddleRight_Laser");
            Textures.PaddleSticky = contentManager.Load<Texture2D>("PaddleSticky");
            Textures.Brick_Unbreakable = contentManager.Load<Texture2D>("Brick_Unbreakable");
            Textures.Brick_Black = contentManager.Load<Texture2D>("Brick_Black");
            Textures.Brick_DarkBlue = contentManager.Load<Texture2D>("Brick_DarkBlue");
            Textures.Brick_DarkPurple = contentManager.Load<Texture2D>("Brick_DarkPurple");
            Textures.Brick_Green = contentManager.Load<Texture2D>("Brick_Green");
            Textures.Brick_LightBlue = contentManager.Load<Texture2D>("Brick_LightBlue");
            Textures.Brick_LightPurple = contentManager.Load<Texture2D>("Brick_LightPurple");
            Textures.Brick_Orange = contentManager.Load<Texture2D>("Brick_Orange");
            Textures.Brick_Red = contentManager.Load<Texture2D>("Brick_Red");
            Textures.Brick_White = contentManager.Load<Texture2D>("Brick_White");
            Textures.Brick_Yellow = contentManager.Load<Texture2D>("Brick_Yellow");
        }
    }
}
