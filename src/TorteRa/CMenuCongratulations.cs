/*
 * Congratulations panel for a finished game. Show decides once whether the run earns a high score
 * and picks the matching message and button caption. Draw lays out the picture, message and
 * button. Update sends the A press either to the name-entry keyboard or back to the main menu.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class CMenuCongratulations : CMenu
    {
        private bool NewHighScore;
        private string CongratulationsText;
        private string ButtonText;

        public override void Show()
        {
            base.Show();
            // Only a check (addAndSave false, null name), skipped entirely when
            // Gameplay.GameWasCompletedBefore is set; the entry itself is added later by the
            // keyboard callback with the same game values.
            NewHighScore = (!Gameplay.GameWasCompletedBefore) && Globals.CheckHighScore(false, Gameplay.CurrentLevel, Gameplay.Lives, Gameplay.Score, Gameplay.SaveSlot.GameCompleted, null);
            CongratulationsText = NewHighScore ? Texts.MenuCongratulations_TextWithHighScore : Texts.MenuCongratulations_TextWithoutHighScore;
            ButtonText = NewHighScore ? Texts.Continue : Texts.ReturnToMainMenu;
            // The panel is as wide as the wider of the message text and the congratulations
            // picture.
            PanelContentWidth = Math.Max(GetLongestStringWidth(CongratulationsText), Textures.Congratulations.Width);
            PanelContentHeight = 220;
            Sounds.Congratulations.Play();
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            mySpriteBatch.Draw(Textures.Congratulations, new Vector2(PanelX + (PanelWidth - Textures.Congratulations.Width) / 2, PanelY + PanelPaddingVertical), Color.White);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, CongratulationsText, new Vector2(PanelRectangle.Center.X, Grid2PixelY(PanelContentGridHeight - 3) + 20), TextColor);
            DrawButtonWithString(mySpriteBatch, Textures.ButtonA, ButtonText, false, new Vector2(PanelX + (PanelWidth - GetButtonWithStringWidth(ButtonText)) / 2, Grid2PixelY(PanelContentGridHeight - 1) + 20));
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                // With a qualifying score this menu stays up, and the keyboard callback later
                // saves the entry and opens the high-score table; returning here skips the reset
                // to NoGame.
                if (NewHighScore)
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
