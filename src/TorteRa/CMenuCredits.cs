/*
 * Shows a credits panel with two titled credit sections and a centered Back button, and returns to
 * the main menu on a fresh B or Back press. It holds no menu items, so the base Update only
 * animates and the base Draw only adds the panel background, and only while a game is in progress;
 * with no game running, the panel sits below the game title.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TorteRa
{
    public class CMenuCredits : CMenu
    {
        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        public override void Show()
        {
            base.Show();
            // With the items cleared, base.Update clamps SelectedIndex to -1 and returns early, so
            // no up or down navigation happens here.
            this.MenuItems.Clear();
            this.PanelContentGridHeight = 8;
            // The width fits the longest of the five credit strings; the Back button is not
            // measured.
            this.PanelContentWidth = this.GetLongestStringWidth(Texts.Credits_TitleGeneral, Texts.Credits_TitleSounds, Texts.Credits_CreditGeneral1, Texts.Credits_CreditSounds1, Texts.Credits_CreditSounds2);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            // Rows used: 0 and 1 for the general section, a blank row 2, then 3 to 5 for sounds;
            // the Back button sits on the last row, 7.
            int gridY = 0;
            this.DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleGeneral, new Vector2(this.PanelRectangle.Left + PanelPaddingHorizontal, this.Grid2PixelY(gridY)), this.TitleTextColor);
            gridY += 1;
            this.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGeneral1, new Vector2(this.PanelRectangle.Left + PanelPaddingHorizontal, this.Grid2PixelY(gridY)), this.TextColor);
            gridY += 2;
            this.DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleSounds, new Vector2(this.PanelRectangle.Left + PanelPaddingHorizontal, this.Grid2PixelY(gridY)), this.TitleTextColor);
            gridY += 1;
            this.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditSounds1, new Vector2(this.PanelRectangle.Left + PanelPaddingHorizontal, this.Grid2PixelY(gridY)), this.TextColor);
            gridY += 1;
            this.DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditSounds2, new Vector2(this.PanelRectangle.Left + PanelPaddingHorizontal, this.Grid2PixelY(gridY)), this.TextColor);
            int buttonWithStringWidth = this.GetButtonWithStringWidth(Texts.Back);
            this.DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(this.PanelRectangle.X + (this.PanelRectangle.Width - buttonWithStringWidth) / 2, this.Grid2PixelY(this.PanelContentGridHeight - 1)));
        }

        public override void Update()
        {
            base.Update();
            // Edge-triggered: acts only on the frame the press starts.
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }
    }
}
