namespace TorteRa
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class CMenuHighScores : CMenu
    {
        private const int ExtraWidth = 185;

        public bool FromGame;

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
            int num = 160;
            int num3 = this.PanelRectangle.X + 40 - this.NumberWidth;
            int num4 = num3 + this.NumberWidth * 2 + 40;
            int x = this.PanelRectangle.X + 280 + 185;
            int x2 = this.PanelRectangle.X + 385 + 185;
            int num5 = this.PanelRectangle.Right - 40 - num / 2 + 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Name, new Vector2((float)num4, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Level, new Vector2((float)x, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Lives, new Vector2((float)x2, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Score, new Vector2((float)num5, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            for (int i = 0; i < 10; i++)
            {
                int y = this.Grid2PixelY(i + 1);
                string text = i + 1 + ".";
                DrawStringWithShadowMonospaced(mySpriteBatch, text, new Vector2((float)(num3 + this.NumberWidth * 3 - this.NumberWidth * text.Length), (float)y), this.TitleTextColor, this.NumberWidth);
                if (i < Globals.HighScores.Count<CHighScore>())
                {
                    string text2 = Globals.HighScores[i].Name;
                    if (text2.Length > 15)
                    {
                        text2 = text2.Substring(0, 15);
                    }
                    DrawStringWithShadow(mySpriteBatch, text2, new Vector2((float)num4, (float)y), this.TextColor);
                    if (Globals.HighScores[i].GameCompleted)
                    {
                        mySpriteBatch.Draw(Textures.HappyFace, new Vector2((float)(x - Textures.HappyFace.Width / 2 + 1), (float)(y + 2)), Color.White);
                    }
                    else
                    {
                        DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.HighScores[i].Level.ToString(), new Vector2((float)x, (float)y), this.TextColor, this.NumberWidth);
                    }
                    DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.HighScores[i].Lives.ToString(), new Vector2((float)x2, (float)y), this.TextColor, this.NumberWidth);
                }
                Gameplay.DrawLEDNumber(mySpriteBatch, (i >= Globals.HighScores.Count<CHighScore>()) ? null : new long?(Globals.HighScores[i].Score), 8, false, new Vector2((float)(num5 - num / 2), (float)y), Textures.LEDNumbersGreen);
            }
            int num6 = this.Grid2PixelY(this.PanelContentGridHeight - 1);
            if (this.FromGame)
            {
                DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.ReturnToMainMenu, false, new Vector2((float)(this.PanelX + (this.PanelWidth - this.GetButtonWithStringWidth(Texts.ReturnToMainMenu)) / 2), (float)num6));
                return;
            }
            DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2((float)(this.PanelX + (this.PanelWidth - this.GetButtonWithStringWidth(Texts.Back)) / 2), (float)num6));
        }

        public override void Update()
        {
            base.Update();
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
