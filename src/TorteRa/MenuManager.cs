/*
 * Holds the single active menu and forwards each frame's Update and Draw to it; setting
 * CurrentMenu to null leaves no menu shown. Once WaitingSoundToExit is set, menus stop updating
 * and the game exits as soon as the last select sound has finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace TorteRa
{
    // Manages all menus
    static class MenuManager
    {
        public static CMenu CurrentMenu = null;
        
        public static SoundEffectInstance LastPlayingSound = null;
        public static bool WaitingSoundToExit = false;

        public const int TitleY = 102;

        public static void Update()
        {
            if (WaitingSoundToExit)
			{
				// A missing or disposed instance counts as finished, so with a null sound the game
				// exits on the next update.
				if ((LastPlayingSound == null) || LastPlayingSound.IsDisposed || (LastPlayingSound.State == SoundState.Stopped))
				{
					Globals.GameInstance.GraphicsDevice.Clear(Color.Black);
					Globals.GameInstance.GraphicsDevice.Present();
					Globals.GameInstance.Exit();
				}
			}
			else
			{
				if (CurrentMenu != null) CurrentMenu.Update();
			}
        }

        public static void Draw(SpriteBatch mySpriteBatch)
        {
            if (CurrentMenu != null) CurrentMenu.Draw(mySpriteBatch);
        }

        public static void DisableMenu()
        {
            CurrentMenu = null;
        }
    }
}
