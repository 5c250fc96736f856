/*
 * Trial-mode notice shown in place of the high-score table: a panel with one message, an unlock
 * button and a back button. Update goes to the main menu as soon as the game stops being a trial.
 * Otherwise A starts the purchase flow through ShowBuy and B returns to the main menu.
 */
namespace TorteRa
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;

    public class CMenuDemoAdForHighScores : CMenu
    {
        public override void Show()
        {
            base.Show();
            // There are no selectable items, so the panel is sized from the notice text alone and
            // is three grid rows tall.
            this.MenuItems.Clear();
            this.PanelContentGridHeight = 3;
            this.PanelContentWidth = GetLongestStringWidth(new string[]
            {
                Texts.HighScoresTrialNotice1
            });
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionaMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.Back, new string[]
            {
                Texts.HighScoresTrialNotice1
            });
        }

        public override void Update()
        {
            base.Update();
            // This is checked before any input, so once the game is no longer a trial the notice
            // closes on the very next update.
            if (!Globals.IsTrial)
            {
                Globals.MenuMain.Show(true);
                return;
            }
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                ShowBuy();
                return;
            }
            if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                // The game title is shown above this panel only when no game is running.
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }
    }
}
