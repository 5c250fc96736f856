/*
 * Shows a game-over panel that continues play on A and leaves on B, where leaving opens either
 * high-score name entry or the main menu. Show decides once whether the run earned a high score
 * and sizes the panel to the wider button label.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TorteRa
{
    public class CMenuGameOver : CMenu
    {
        private bool NewHighScore;
        private string ButtonAText;
        private string ButtonBText;

        public override void Show()
        {
            base.Show();
            // A completed game never counts as a new high score here, whatever CheckHighScore
            // returns.
            this.NewHighScore = !Gameplay.SaveSlot.GameCompleted && Globals.CheckHighScore(false, Gameplay.CurrentLevel, Gameplay.Lives, Gameplay.Score, Gameplay.SaveSlot.GameCompleted, null);
            this.ButtonAText = Texts.MenuGameOver_ButtonAText;
            this.ButtonBText = this.NewHighScore ? Texts.MenuGameOver_ButtonBTextWithHighScore : Texts.MenuGameOver_ButtonBTextWithoutHighScore;
            this.PanelContentWidth = Math.Max(this.GetButtonWithStringWidth(this.ButtonAText), this.GetButtonWithStringWidth(this.ButtonBText));
            // 200 is not a multiple of GridSize, so PanelContentGridHeight reads 5 here.
            this.PanelContentHeight = 200;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            mySpriteBatch.Draw(Textures.GameOver, new Vector2(this.PanelX + (this.PanelWidth - Textures.GameOver.Width) / 2, this.PanelY + PanelPaddingVertical), Color.White);
            // The A button sits 20 pixels above row 3, and the B button sits on row 4.
            this.DrawButtonWithString(mySpriteBatch, Textures.ButtonA, this.ButtonAText, false, new Vector2(this.PanelX + PanelPaddingHorizontal, this.Grid2PixelY(3) - 20));
            this.DrawButtonWithString(mySpriteBatch, Textures.ButtonB, this.ButtonBText, false, new Vector2(this.PanelX + PanelPaddingHorizontal, this.Grid2PixelY(4)));
        }

        public override void Update()
        {
            base.Update();

            // Continuing resets score and lives to their starting values and hides the menu; the
            // return keeps a B press in the same frame from also being handled.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                Gameplay.Score = 0;
                Gameplay.Lives = Constants.StartingLives;
                this.DisableMenu();
                return;
            }
            if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Sounds.MenuSelect.Play();
                // Only with a new high score does B open name entry; otherwise the game state is
                // set to NoGame before the main menu opens.
                if (this.NewHighScore)
                {
                    Globals.ShowHighScoreKeyboardInput();
                    return;
                }
                Gameplay.GameplayState = EGameplayState.NoGame;
                Globals.MenuMain.Show();
            }
        }
    }
}
