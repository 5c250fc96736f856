/*
 * Draws the high-score table in a fixed-width panel: a title row, then one row per rank up to
 * Constants.MaxHighScoresCount. A row is filled from Globals.HighScores where an entry exists;
 * otherwise it shows only its rank and a null score. FromGame, set by Show, chooses both the
 * button drawn at the bottom and the key Update accepts. After a game, A returns to the main menu;
 * when opened from the menus, B or Back does. Show must run before Draw, because it measures the
 * digit width that the column layout depends on.
 */
namespace TorteRa
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class CMenuHighScores : CMenu
    {
        /// <summary>
        /// Pixels added to the level and lives column positions to leave room for the name column.
        /// </summary>
        private const int ExtraWidth = 185;

        /// <summary>
        /// True when the table was opened after a game; it picks the bottom button and the exit
        /// key.
        /// </summary>
        public bool FromGame;

        /// <summary>
        /// Pixel width of "0" in the menu font, measured in Show. It is the cell width for
        /// monospaced numbers and for aligning ranks.
        /// </summary>
        private int NumberWidth;

        public override bool MenuItemsCentered
        {
            get
            {
                return false;
            }
        }

        public override void Show()
        {
            this.Show(false);
        }

        /// <summary>
        /// Grid row 0 holds the column titles, row i + 1 holds entry i, and row
        /// PanelContentGridHeight - 1 holds the button.
        /// </summary>
        public void Show(bool fromGame)
        {
            base.Show();
            this.FromGame = fromGame;
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            this.MenuItemsGridY = 1;
            this.PanelContentWidth = 785;
            this.PanelContentGridHeight = 13;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            int scoreWidth = 160;
            // The rank column starts one digit width left of the panel padding, and names start
            // two digit widths plus 40 pixels after it.
            int positionX = this.PanelRectangle.X + PanelPaddingHorizontal - this.NumberWidth;
            int nameX = positionX + this.NumberWidth * 2 + 40;
            int levelX = this.PanelRectangle.X + 280 + ExtraWidth;
            int livesX = this.PanelRectangle.X + 385 + ExtraWidth;
            // Centre of the score column: 80 pixels (half of scoreWidth) in from the padded right
            // edge, plus one pixel. The LED digits are then drawn starting at scoreX - 80.
            int scoreX = this.PanelRectangle.Right - PanelPaddingHorizontal - scoreWidth / 2 + 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Name, new Vector2(nameX, this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Level, new Vector2(levelX, this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Lives, new Vector2(livesX, this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Score, new Vector2(scoreX, this.Grid2PixelY(0)), this.TitleTextColor);
            for (int i = 0; i < Constants.MaxHighScoresCount; i++)
            {
                int y = this.Grid2PixelY(i + 1);
                string position = i + 1 + ".";
                // Ranks are right-aligned in a three-digit field at positionX + NumberWidth * (3 -
                // length). So "1." (length 2) shifts one digit right and "10." (length 3) does not
                // shift, which lines up the dots.
                DrawStringWithShadowMonospaced(mySpriteBatch, position, new Vector2(positionX + this.NumberWidth * 3 - this.NumberWidth * position.Length, y), this.TitleTextColor, this.NumberWidth);
                if (i < Globals.HighScores.Count)
                {
                    string name = Globals.HighScores[i].Name;
                    // Names longer than 15 characters are cut to their first 15.
                    if (name.Length > 15)
                    {
                        name = name.Substring(0, 15);
                    }
                    DrawStringWithShadow(mySpriteBatch, name, new Vector2(nameX, y), this.TextColor);
                    // For a completed game, the happy-face image is centred in the level column
                    // instead of a level number.
                    if (Globals.HighScores[i].GameCompleted)
                    {
                        mySpriteBatch.Draw(Textures.HappyFace, new Vector2(levelX - Textures.HappyFace.Width / 2 + 1, y + 2), Color.White);
                    }
                    else
                    {
                        DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.HighScores[i].Level.ToString(), new Vector2(levelX, y), this.TextColor, this.NumberWidth);
                    }
                    DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.HighScores[i].Lives.ToString(), new Vector2(livesX, y), this.TextColor, this.NumberWidth);
                }
                // Rows past the stored entries pass null as the score to DrawLEDNumber.
                Gameplay.DrawLEDNumber(mySpriteBatch, (i >= Globals.HighScores.Count) ? null : Globals.HighScores[i].Score, Constants.ScoreLEDDigits, false, new Vector2(scoreX - scoreWidth / 2, y), Textures.LEDNumbersGreen);
            }
            int buttonY = this.Grid2PixelY(this.PanelContentGridHeight - 1);
            if (this.FromGame)
            {
                // The button is centred: panel X plus half of the panel width left over after the
                // button-and-text width.
                DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.ReturnToMainMenu, false, new Vector2(this.PanelX + (this.PanelWidth - this.GetButtonWithStringWidth(Texts.ReturnToMainMenu)) / 2, buttonY));
                return;
            }
            DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(this.PanelX + (this.PanelWidth - this.GetButtonWithStringWidth(Texts.Back)) / 2, buttonY));
        }

        public override void Update()
        {
            base.Update();
            // Each exit needs a fresh press (down now, up in the previous state), so a button
            // still held from the previous screen does not trigger it.
            if (this.FromGame && Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Globals.MenuMain.Show(true);
                Sounds.MenuSelect.Play();
                return;
            }
            if (!this.FromGame && Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Globals.MenuMain.Show(false);
                Sounds.MenuSelect.Play();
            }
        }
    }
}
