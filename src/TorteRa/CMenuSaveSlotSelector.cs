namespace TorteRa
{
    using System;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class CMenuSaveSlotSelector : CMenu
    {
        private int NumberWidth;

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        public override bool MenuItemsCentered
        {
            get
            {
                return false;
            }
        }

        public override void Show()
        {
            base.Show();
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            this.MenuItems.Clear();
            for (int i = 0; i < 5; i++)
            {
                this.MenuItems.Add(SMenuItem.CreateNew(Texts.SaveSlot + " " + (i + 1), new SMenuItem.ExecuteEventHandler(this.SlotMenuItemEventHandler), false));
            }
            this.MenuItemsGridY = 1;
            this.PanelContentWidth = 600;
            this.PanelContentGridHeight = this.MenuItems.Count + 1 + 2;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            int num = 160;
            int num2 = this.PanelRectangle.X + 280;
            int num3 = this.PanelRectangle.X + 385;
            int num4 = this.PanelRectangle.Right - 40 - num / 2 + 1;
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Level, new Vector2((float)num2, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Lives, new Vector2((float)num3, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Score, new Vector2((float)num4, (float)this.Grid2PixelY(0)), this.TitleTextColor);
            for (int i = 0; i < Globals.SaveSlots.Count<CSaveSlot>(); i++)
            {
                int num5 = this.Grid2PixelY(i + 1);
                if (Globals.SaveSlots[i].GameCompleted)
                {
                    mySpriteBatch.Draw(Textures.HappyFace, new Vector2((float)(num2 - Textures.HappyFace.Width / 2 + 1), (float)(num5 + 2)), Color.White);
                }
                else
                {
                    DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.SaveSlots[i].Level.ToString(), new Vector2((float)num2, (float)num5), this.TextColor, this.NumberWidth);
                }
                DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.SaveSlots[i].Lives.ToString(), new Vector2((float)num3, (float)num5), this.TextColor, this.NumberWidth);
                Gameplay.DrawLEDNumber(mySpriteBatch, new long?(Globals.SaveSlots[i].Score), 8, false, new Vector2((float)(num4 - num / 2), (float)num5), Textures.LEDNumbersGreen);
            }
            int num6 = this.MenuItemsGridY + this.MenuItems.Count + 1;
            int left = this.PanelRectangle.Left + 40;
            int right = this.PanelRectangle.Right - 40;
            int buttonWithStringWidth = this.GetButtonWithStringWidth(Texts.Select);
            int buttonWithStringWidth2 = this.GetButtonWithStringWidth(Texts.Back);
            int buttonWithStringWidth3 = this.GetButtonWithStringWidth(Texts.ResetSelected);
            int num7 = (right - left - (buttonWithStringWidth + buttonWithStringWidth2 + buttonWithStringWidth3)) / 2;
            int num8 = left;
            DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.Select, false, new Vector2((float)num8, (float)this.Grid2PixelY(num6)));
            num8 += buttonWithStringWidth + num7;
            DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2((float)num8, (float)this.Grid2PixelY(num6)));
            num8 += buttonWithStringWidth2 + num7;
            mySpriteBatch.Draw(Textures.ButtonX, new Vector2((float)num8, (float)this.Grid2PixelY(num6)), Color.White);
            DrawButtonWithString(mySpriteBatch, Textures.ButtonX, Texts.ResetSelected, false, new Vector2((float)num8, (float)this.Grid2PixelY(num6)));
        }

        public override void Update()
        {
            base.Update();
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                this.MenuItems[this.SelectedIndex].Execute();
                return;
            }
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
                return;
            }
            if (Input.PressedState.MenuX && !Input.PreviousPressedState.MenuX)
            {
                Sounds.MenuSelect.Play();
                CMenuResetSaveSlot cMenuResetSaveSlot = new CMenuResetSaveSlot();
                cMenuResetSaveSlot.Show();
            }
        }

        private void SlotMenuItemEventHandler()
        {
            CSaveSlot cSaveSlot = Globals.SaveSlots[this.SelectedIndex];
            if (cSaveSlot.GameCompleted)
            {
                CMenuLevelSelector cMenuLevelSelector = new CMenuLevelSelector();
                cMenuLevelSelector.Show(cSaveSlot);
                return;
            }
            MenuManager.DisableMenu();
            Gameplay.StartNewGame(cSaveSlot);
        }
    }
}
