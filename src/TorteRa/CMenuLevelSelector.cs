/*
 * Lets the player pick a starting level for a given save slot, shown as a number beside a single
 * left-aligned item, then start play with A or go back to the save slot selector with B or Back.
 * Left and right change the level between FirstLevel and LastLevel, with auto-repeat driven by a
 * per-frame countdown. Show must be given the slot, from which it seeds the level, and keeps it
 * for StartNewGame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TorteRa
{
    public class CMenuLevelSelector : CMenu
    {
        private int SelectedLevel;
        private int NumberWidth;
        /// <summary>
        /// Frames left before a held left or right repeats; it counts down once per Update.
        /// </summary>
        private int MenuWaitToRepeatKeyCounter;
        private CSaveSlot SourceSaveSlot;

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

        /// <summary>
        /// Overloads rather than overrides the base Show, so callers need this form to supply the
        /// save slot.
        /// </summary>
        public void Show(CSaveSlot sourceSaveSlot)
        {
            base.Show();
            this.SourceSaveSlot = sourceSaveSlot;
            this.SelectedLevel = sourceSaveSlot.Level;
            this.MenuItems.Clear();
            // The single item supplies the label on row 3; with only one item, the base Update
            // never moves the selection.
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuLevelSelector_Level, null, false, true));
            this.MenuItemsGridY = 3;
            this.PanelContentWidth = this.GetLongestStringWidth(Texts.MenuLevelSelector_Message1, Texts.MenuLevelSelector_Message2);
            this.PanelContentGridHeight = 6;
            // The width of "0" in the regular font serves as the fixed digit width, so the number
            // keeps its center as its digits change.
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            this.DrawStringWithShadow(mySpriteBatch, Texts.MenuLevelSelector_Message1, new Vector2(this.PanelX + PanelPaddingHorizontal, this.Grid2PixelY(0)), this.TextColor);
            this.DrawStringWithShadow(mySpriteBatch, Texts.MenuLevelSelector_Message2, new Vector2(this.PanelX + PanelPaddingHorizontal, this.Grid2PixelY(1)), this.TextColor);
            // The level number is centered on a point 40 pixels right of the end of the longest
            // item label.
            int Right = this.PanelX + PanelPaddingHorizontal + this.GetLongestMenuiItemStringWidth() + 40;
            this.DrawStringWithShadowMonospacedCenteredInPoint(mySpriteBatch, this.SelectedLevel.ToString(), new Vector2(Right, this.Grid2PixelY(this.MenuItemsGridY)), Color.White, this.NumberWidth);

            // With no message lines, only the Play and Back buttons are drawn, on the last row.
            this.DrawTwoButtonsWithOptionaMessage(mySpriteBatch, Texts.Play, Texts.Back);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                MenuManager.DisableMenu();
                Gameplay.StartNewGame(this.SourceSaveSlot, this.SelectedLevel);
                return;
            }
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuSaveSlotSelector.Show();
            }
            else
            {
                if (this.MenuWaitToRepeatKeyCounter > 0)
                    --this.MenuWaitToRepeatKeyCounter;
                // A fresh press moves at once and arms the long pause; while the key is held, each
                // time the countdown reaches 0 it moves again and arms the short pause. The
                // counter is rearmed even at the lower bound, where the level stays put and no
                // sound plays.
                if (Input.PressedState.MenuLeft && (!Input.PreviousPressedState.MenuLeft || (Input.PreviousPressedState.MenuLeft && this.MenuWaitToRepeatKeyCounter == 0)))
                {
                    this.MenuWaitToRepeatKeyCounter = Input.PreviousPressedState.MenuLeft ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause;
                    if (this.SelectedLevel <= Constants.FirstLevel)
                        return;
                    --this.SelectedLevel;
                    Sounds.MenuMove.Play();
                }
                else
                {
                    // Same rule as left: it proceeds when right is pressed and either was not
                    // pressed last frame or the countdown has reached 0; at LastLevel nothing
                    // changes.
                    if (!Input.PressedState.MenuRight || (Input.PreviousPressedState.MenuRight && (!Input.PreviousPressedState.MenuRight || this.MenuWaitToRepeatKeyCounter != 0)))
                        return;
                    this.MenuWaitToRepeatKeyCounter = Input.PreviousPressedState.MenuRight ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause;
                    if (this.SelectedLevel >= Globals.LastLevel)
                        return;
                    ++this.SelectedLevel;
                    Sounds.MenuMove.Play();
                }
            }
        }
    }
}
