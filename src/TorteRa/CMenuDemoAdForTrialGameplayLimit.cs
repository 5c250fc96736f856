/*
 * Trial-limit panel with no menu items, only two notice lines and two buttons: X offers to unlock
 * the full game, B ends the game and returns to the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class CMenuDemoAdForTrialGameplayLimit : CMenu
    {
        public override void Show()
        {
            base.Show();
            MenuItems.Clear();
            PanelContentGridHeight = 4;
            PanelContentWidth = GetLongestStringWidth(Texts.TrialNotice1, Texts.TrialNotice2);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionaMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.ReturnToMainMenu, Textures.ButtonX, Textures.ButtonB, Texts.TrialNotice1, Texts.TrialNotice2);
        }

        public override void Update()
        {
            base.Update();

            // Checked every frame, so the panel disables itself as soon as Globals.IsTrial turns
            // false, and X or B are not read in that frame.
            if (!Globals.IsTrial)
            {
                DisableMenu();
            }
            else if (Input.PressedState.MenuX && !Input.PreviousPressedState.MenuX)
            {
                Sounds.MenuSelect.Play();
                ShowBuy();
            }
            else if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Sounds.MenuSelect.Play();
                // The game is ended before the main menu opens, so the menu shows the no-game
                // state.
                Gameplay.GameplayState = EGameplayState.NoGame;
                Globals.MenuMain.Show(true);
            }
        }
    }
}
