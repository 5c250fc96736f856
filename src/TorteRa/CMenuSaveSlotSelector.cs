/*
 * Save-slot chooser: one item per slot, above a row of Select, Back and Reset buttons. Each row
 * shows the slot's level (or a happy face once its game is completed), lives and score. Choosing a
 * slot either opens CMenuLevelSelector for a completed save, or closes the menus and starts a game
 * from that slot. X opens CMenuResetSaveSlot, and B or Back returns to the main menu. Items are
 * created from Constants.NumberOfSaveSlots while rows are drawn from Globals.SaveSlots. The
 * handler indexes Globals.SaveSlots by SelectedIndex, so it needs an entry for each item.
 */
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
            // Digit width used to centre the level and lives numbers in fixed-width cells.
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            this.MenuItems.Clear();
            for (int i = 0; i < Constants.NumberOfSaveSlots; i++)
            {
                // Each label is the save-slot text followed by the slot number counted from 1, so
                // index 0 is labelled with 1.
                this.MenuItems.Add(SMenuItem.CreateNew(Texts.SaveSlot + " " + (i + 1), this.SlotMenuItemEventHandler, false));
            }
            this.MenuItemsGridY = 1;
            this.PanelContentWidth = 600;
            // Rows are: 0 for column titles, 1 to N for slots, N + 1 blank and N + 2 for buttons,
            // giving N + 3 in all.
            this.PanelContentGridHeight = this.MenuItems.Count + 1 + 2;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            int scoreWidth = 160;
            int levelX = this.PanelRectangle.X + 280;
            int livesX = this.PanelRectangle.X + 385;
            // The score column centre is 80 pixels (half of scoreWidth) in from the padded right
            // edge, plus one pixel. The LED digits start at scoreX - 80.
            int scoreX = this.PanelRectangle.Right - PanelPaddingHorizontal - scoreWidth / 2 + 1;
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Level, new Vector2(levelX, this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Lives, new Vector2(livesX, this.Grid2PixelY(0)), this.TitleTextColor);
            DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.Score, new Vector2(scoreX, this.Grid2PixelY(0)), this.TitleTextColor);
            for (int i = 0; i < Globals.SaveSlots.Count; i++)
            {
                int y = this.Grid2PixelY(i + 1);
                // A completed save shows the happy-face image centred in the level column instead
                // of its level number.
                if (Globals.SaveSlots[i].GameCompleted)
                {
                    mySpriteBatch.Draw(Textures.HappyFace, new Vector2(levelX - Textures.HappyFace.Width / 2 + 1, y + 2), Color.White);
                }
                else
                {
                    DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.SaveSlots[i].Level.ToString(), new Vector2(levelX, y), this.TextColor, this.NumberWidth);
                }
                DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, Globals.SaveSlots[i].Lives.ToString(), new Vector2(livesX, y), this.TextColor, this.NumberWidth);
                Gameplay.DrawLEDNumber(mySpriteBatch, Globals.SaveSlots[i].Score, Constants.ScoreLEDDigits, false, new Vector2(scoreX - scoreWidth / 2, y), Textures.LEDNumbersGreen);
            }
            // Buttons sit one blank row below the last slot item.
            int buttonsGridY = this.MenuItemsGridY + this.MenuItems.Count + 1;
            int left = this.PanelRectangle.Left + PanelPaddingHorizontal;
            int right = this.PanelRectangle.Right - PanelPaddingHorizontal;
            int buttonWithStringWidth = this.GetButtonWithStringWidth(Texts.Select);
            int buttonWithStringWidth2 = this.GetButtonWithStringWidth(Texts.Back);
            int buttonWithStringWidth3 = this.GetButtonWithStringWidth(Texts.ResetSelected);
            // The three buttons span the padded width with two equal gaps. For example, 520 pixels
            // available and buttons 100, 90 and 150 wide leave 180 pixels, so each gap is 90.
            // Integer division drops any odd pixel.
            int separation = (right - left - (buttonWithStringWidth + buttonWithStringWidth2 + buttonWithStringWidth3)) / 2;
            int buttonX = left;
            DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.Select, false, new Vector2(buttonX, this.Grid2PixelY(buttonsGridY)));
            buttonX += buttonWithStringWidth + separation;
            DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(buttonX, this.Grid2PixelY(buttonsGridY)));
            buttonX += buttonWithStringWidth2 + separation;
            mySpriteBatch.Draw(Textures.ButtonX, new Vector2(buttonX, this.Grid2PixelY(buttonsGridY)), Color.White);
            DrawButtonWithString(mySpriteBatch, Textures.ButtonX, Texts.ResetSelected, false, new Vector2(buttonX, this.Grid2PixelY(buttonsGridY)));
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
            // Each fresh X press creates and shows a new CMenuResetSaveSlot.
            if (Input.PressedState.MenuX && !Input.PreviousPressedState.MenuX)
            {
                Sounds.MenuSelect.Play();
                CMenuResetSaveSlot menu = new CMenuResetSaveSlot();
                menu.Show();
            }
        }

        private void SlotMenuItemEventHandler()
        {
            // The highlighted item index is used directly as the index into Globals.SaveSlots.
            CSaveSlot saveSlot = Globals.SaveSlots[this.SelectedIndex];
            // A completed save goes to the level selector with this slot, instead of starting a
            // game at once.
            if (saveSlot.GameCompleted)
            {
                CMenuLevelSelector menu = new CMenuLevelSelector();
                menu.Show(saveSlot);
                return;
            }
            // Menus are disabled before gameplay starts from the chosen slot.
            MenuManager.DisableMenu();
            Gameplay.StartNewGame(saveSlot);
        }
    }
}
