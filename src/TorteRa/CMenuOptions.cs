/*
 * Options screen with three value rows (sound volume, music volume, vibration) and a Back row.
 * Show rebuilds the items and sizes the panel from the longest label plus one "I" width per volume
 * bar. Draw paints the value column beside the labels. Update edits Globals.Options in place and
 * applies volume changes to SoundEffect.MasterVolume and MediaPlayer.Volume at once. Leaving by
 * the Back item or the B/Back key saves the options and shows the main menu. The switch in Update
 * relies on the item order set in Show: index 0 is sound, 1 is music, 2 is vibration.
 */
namespace TorteRa
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework.Audio;

    public class CMenuOptions : CMenu
    {
        private int NumberWidth;

        /// <summary>
        /// Width in pixels of the widest item label, measured in Show. Both the panel width and the
        /// x position of the value column depend on it.
        /// </summary>
        public int LongestOptionWithValueStringWidth;

        /// <summary>
        /// Number of updates left before a held left or right key repeats a volume step. It is
        /// decremented once per Update.
        /// </summary>
        public int MenuWaitToRepeatKeyCounter;

        public CMenu MenuBeforeOptions;

        public override bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return Gameplay.GameplayState == EGameplayState.NoGame;
            }
        }

        /// <summary>
        /// Passing false keeps the highlighted row, so the menu reopens on the option that was
        /// selected before.
        /// </summary>
        public void Show(bool resetSelectedIndex)
        {
            base.Show();
            this.MenuBeforeOptions = MenuManager.CurrentMenu;
            this.MenuItems.Clear();
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_SoundVolume, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_MusicVolume, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Vibration, this.OptionsMenu_VibrationEventHandler, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Back, this.OptionsMenu_BackAndSaveEventHandler, false));
            // One grid row per item, starting at row 0.
            this.PanelContentGridHeight = this.MenuItems.Count;
            this.MenuItemsGridY = 0;
            if (resetSelectedIndex)
            {
                this.SelectedIndex = 0;
            }
            this.LongestOptionWithValueStringWidth = this.GetLongestMenuiItemStringWidth();
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            // Panel width is 40 + widest label + TotalVolumeBars bar widths. For example, a
            // 300-pixel label, 10 bars and an "I" 8 pixels wide give 40 + 300 + 80 = 420.
            this.PanelContentWidth = 40 + this.LongestOptionWithValueStringWidth + Constants.TotalVolumeBars * Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
        }

        public override bool MenuItemsCentered
        {
            get
            {
                return false;
            }
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            // The value column starts 80 pixels right of the panel's left edge plus the widest
            // label width.
            int valueX = this.PanelRectangle.X + 80 + this.LongestOptionWithValueStringWidth;
            for (int i = 0; i < this.MenuItems.Count; i++)
            {
                int gridY = this.MenuItemsGridY + i;
                // Bar j (counted from 1) is light green while j is at or below the current level,
                // and uses the disabled text colour above it. With 4 of 10 bars set, bars 1 to 4
                // are green and bars 5 to 10 are disabled-coloured.
                if (i == 0 || i == 1)
                {
                    int barWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
                    for (int j = 1; j <= Constants.TotalVolumeBars; j++)
                    {
                        Color color;
                        if (i == 0)
                        {
                            color = ((j > Globals.Options.SoundVolumeBars) ? this.TextColorDisabled : Color.LightGreen);
                        }
                        else
                        {
                            color = ((j > Globals.Options.MusicVolumeBars) ? this.TextColorDisabled : Color.LightGreen);
                        }
                        DrawStringWithShadowBold(mySpriteBatch, "I", new Vector2(valueX + (j - 1) * barWidth, Grid2PixelY(gridY)), color);
                    }
                }
                // The vibration row shows the enabled or disabled text for the current setting.
                if (i == 2)
                {
                    DrawStringWithShadow(mySpriteBatch, Globals.Options.VibrationEnabled ? Texts.MenuOptions_Enabled : Texts.MenuOptions_Disabled, new Vector2(valueX, Grid2PixelY(gridY)), Color.White);
                }
            }
        }

        public override void Update()
        {
            base.Update();
            // A runs the handler of the selected item; the vibration and Back items are created
            // with handlers.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                this.MenuItems[this.SelectedIndex].Execute();
                return;
            }
            // B or Back saves and leaves from any row, the same as choosing the Back item.
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                this.OptionsMenu_BackAndSaveEventHandler();
                return;
            }
            // The counter counts down before the key checks below, so a held key can fire on the
            // update where it reaches zero.
            if (this.MenuWaitToRepeatKeyCounter > 0)
            {
                this.MenuWaitToRepeatKeyCounter--;
            }
            switch (this.SelectedIndex)
            {
                case 0:
                case 1:
                    // A step fires on a fresh press, or while the key is held once the counter has
                    // run out. A fresh press sets the long pause and each repeat sets the short
                    // one. So a held key moves one bar at once, the next after
                    // MenuWaitToRepeatKeyLongPause updates, then one every
                    // MenuWaitToRepeatKeyShortPause updates.
                    if (Input.PressedState.MenuLeft && (!Input.PreviousPressedState.MenuLeft || (Input.PreviousPressedState.MenuLeft && this.MenuWaitToRepeatKeyCounter == 0)))
                    {
                        this.MenuWaitToRepeatKeyCounter = (Input.PreviousPressedState.MenuLeft ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause);
                        // Volume levels stay within 0 to TotalVolumeBars. At a limit nothing
                        // changes and no move sound plays, but the repeat counter is still reset.
                        if (this.SelectedIndex == 0 && Globals.Options.SoundVolumeBars > 0)
                        {
                            Globals.Options.SoundVolumeBars--;
                            Sounds.MenuMove.Play();
                        }
                        if (this.SelectedIndex == 1 && Globals.Options.MusicVolumeBars > 0)
                        {
                            Globals.Options.MusicVolumeBars--;
                            Sounds.MenuMove.Play();
                        }
                        // Both volumes are reapplied after every step, so the change is heard
                        // straight away rather than after saving.
                        SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                        MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                        return;
                    }
                    if (Input.PressedState.MenuRight && (!Input.PreviousPressedState.MenuRight || (Input.PreviousPressedState.MenuRight && this.MenuWaitToRepeatKeyCounter == 0)))
                    {
                        this.MenuWaitToRepeatKeyCounter = (Input.PreviousPressedState.MenuRight ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause);
                        if (this.SelectedIndex == 0 && Globals.Options.SoundVolumeBars < Constants.TotalVolumeBars)
                        {
                            Globals.Options.SoundVolumeBars++;
                            Sounds.MenuMove.Play();
                        }
                        if (this.SelectedIndex == 1 && Globals.Options.MusicVolumeBars < Constants.TotalVolumeBars)
                        {
                            Globals.Options.MusicVolumeBars++;
                            Sounds.MenuMove.Play();
                        }
                        SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                        MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                        break;
                    }
                    break;
                case 2:
                    // Vibration toggles on a fresh left or right press and does not repeat while
                    // the key is held.
                    if ((Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft) || (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight))
                    {
                        Sounds.MenuSelect.Play();
                        Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
                        return;
                    }
                    break;
                default:
                    return;
            }
        }

        private void OptionsMenu_VibrationEventHandler()
        {
            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
        }

        /// <summary>
        /// Options changed on this screen are written out here, on the way back to the main menu.
        /// </summary>
        private void OptionsMenu_BackAndSaveEventHandler()
        {
            Globals.SaveOptions();
            Globals.MenuMain.Show(false);
        }
    }
}
