/*
 * Game class driving the frame loop. Initialize loads texts, counts level files and opens a test
 * level or the main menu. Update only updates vibration while the Guide is open or the window is
 * inactive, and waits for a storage device; on the first frame with one it shows a loading screen,
 * loads saved data and starts music, then every frame runs input, gameplay, menus, sounds and
 * vibration in order. Draw stays black until a device exists.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Globalization;

namespace TorteRa
{
    public class MyGame : Game
    {
        public GraphicsDeviceManager MyGraphicsDeviceManager;
        public SpriteBatch MySpriteBatch;
        /// <summary>
        /// True until the first frame with a storage device, when saved data is loaded and music
        /// starts.
        /// </summary>
        bool IsFirstUpdate = true;
        bool MediaPlayerGameHasControl = true;
        bool PreviousMediaPlayerGameHasControl;

        public MyGame()
        {
            Globals.GameInstance = this;

            MyGraphicsDeviceManager = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            MyGraphicsDeviceManager.PreferredBackBufferWidth = Constants.ScreenWidth;
            MyGraphicsDeviceManager.PreferredBackBufferHeight = Constants.ScreenHeight;
            MyGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true;

            // Variable time step: Update and Draw run once per displayed frame, paced by vertical
            // sync.
            IsFixedTimeStep = false;

            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            base.Initialize();

            Texts.LoadEnglish();

            Globals.TestLevelFileName = null;
            Globals.LastLevel = Constants.FirstLevel;
            while (File.Exists(Gameplay.GetLevelFileName(Globals.LastLevel + 5))) Globals.LastLevel += 5;
            while (File.Exists(Gameplay.GetLevelFileName(Globals.LastLevel + 1))) Globals.LastLevel++;

            Gameplay.Initialize();

            if (Globals.TestLevelFileName != null)
            {
                Gameplay.StartNewGame(new CSaveSlot());
            }
            else
            {
                Globals.MenuMain.Show();
            }
                
        }

        protected override void LoadContent()
        {
            MySpriteBatch = new SpriteBatch(GraphicsDevice);

            Sounds.LoadContent(Content);
            Songs.LoadContent(Content);
            Textures.LoadContent(Content);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            PreviousMediaPlayerGameHasControl = MediaPlayerGameHasControl;
            MediaPlayerGameHasControl = MediaPlayer.GameHasControl;

            // When the game regains control of the media player, the current song is started
            // again; any failure to play is ignored.
            if ((!IsFirstUpdate) && (MediaPlayerGameHasControl) && (!PreviousMediaPlayerGameHasControl))
            {
                try
                {
                    MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
                }
                catch
                {
                }
            }

            // While the Guide overlay is shown or the window is inactive, only vibration is
            // updated, so input, gameplay and menus stop advancing.
            if ((Guide.IsVisible) || (!IsActive))
            {
                Vibration.Update();
                return;
            }

            MyStorageDevice.Update();
            
            if (MyStorageDevice.Device != null)
            {
                if (IsFirstUpdate)
                {
                    // Draws and presents a loading message at once, because the loads below block
                    // until the storage reads finish.
                    GraphicsDevice.Clear(Color.Black);
                    MySpriteBatch.Begin();
                    Vector2 Position = new Vector2(Constants.ScreenWidth / 2, Constants.ScreenHeight/2 - Textures.MenuSpriteFont.MeasureString("H").Y/2);
                    Gameplay.DrawStringWithShadowCenteredInPoint(MySpriteBatch, Textures.MenuSpriteFont, Texts.Loading, Position, Color.White);
                    MySpriteBatch.End();
                    GraphicsDevice.Present();

                    Globals.LoadOptions();
                    Globals.LoadSaveSlots();
                    Globals.LoadHighScores();

                    // Songs do not repeat; MediaStateChangedEventHandler starts the next one when
                    // a song stops.
                    MediaPlayer.IsRepeating = false;
                    MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
                    MediaPlayer.MediaStateChanged += this.MediaStateChangedEventHandler;

                    IsFirstUpdate = false;
                }

                // Input is refreshed before gameplay and menus read it, and the wait-to-repeat
                // counters are advanced after both.
                Input.Update();

                Gameplay.Update();

                MenuManager.Update();

                Input.UpdateWaitToRepeatCounters();

                Sounds.Update();

                Vibration.Update();

                UpdateWindowsAndDebugSpecific();

                //Make sure we have the last player index used, even if the user doesn't move the analog nor D-PAD, or presses A (and it does not go into a menu).

                if ((MenuManager.CurrentMenu == null) || MenuManager.CurrentMenu.GetType() == typeof(CMenuSavingGame))
                {
                    // During play or the saving screen the player index is held to the last used
                    // controller; in any other menu it is released.
                    Input.LockPlayerIndexToLastIfConnected();
                }
                else
                {
                    Input.UnLockPlayerIndex();
                }
            }
        }

        void MediaStateChangedEventHandler(object sender, EventArgs e)
        {
            // Advances only when a song stopped while the game controls playback, wrapping past
            // the last playlist entry to 0: in a 7-song playlist index 6 goes to 0.
            if ((MediaPlayer.State == MediaState.Stopped) && MediaPlayer.GameHasControl)
            {
                Songs.CurrentSongIndex++;
                if (Songs.CurrentSongIndex > Songs.Playlist.Count - 1) Songs.CurrentSongIndex = 0;
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            }
        }

        public Vector2? DEBUGPreviousBallSpeed = null;

        public void UpdateWindowsAndDebugSpecific()
        { 
        }
    
        protected override void Draw(GameTime gameTime)
        {
            // Only black is drawn until a storage device has been chosen.
            if (MyStorageDevice.Device == null)
            {
                GraphicsDevice.Clear(Color.Black);
                return;
            }
            else
            {
                // Gameplay draws first, then the no-game background and the menus on top in one
                // immediate-mode batch.
                Gameplay.Draw(MySpriteBatch, false);
                MySpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                if (Gameplay.GameplayState == EGameplayState.NoGame)
                {
                    MySpriteBatch.Draw(Textures.NoGameplayBackground, new Vector2(0, 0), Color.White);
                }
                MenuManager.Draw(MySpriteBatch);
                MySpriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
