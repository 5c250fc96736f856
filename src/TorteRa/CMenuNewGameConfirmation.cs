/*
 * Confirmation panel for starting a new game: A drops the current game and opens the save-slot
 * selector, and B or Back returns to the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class CMenuNewGameConfirmation : CMenu
    {

        public override void Show()
        {
            base.Show();
            MenuItems.Clear();
            PanelContentGridHeight = 3;
            // Sized to the same question text that Draw shows, converted from the font's float
            // width.
            PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionaMessage(mySpriteBatch, Texts.Yes, Texts.No, Texts.QuitGameQuestion);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                // The game is set to NoGame before SetMainMenuInitialSelectedIndex runs, so that
                // call sees no game in progress; the return stops B/Back from being read in the
                // same frame.
                Gameplay.GameplayState = EGameplayState.NoGame;
                Globals.MenuMain.SetMainMenuInitialSelectedIndex();
                Globals.MenuSaveSlotSelector.Show();
                return;
            }

            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }
    }
}
