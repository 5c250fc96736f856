/*
 * Lays out and draws a centered menu panel on a 40-pixel row grid, moves a highlighted selection
 * with up and down input, and offers shared text, bullet and button drawing helpers for derived
 * menus. Show makes the instance the current menu, and Update and Draw then run on it each frame.
 * Derived menus fill MenuItems and set the content size in Show, and every access to the panel
 * position recomputes it from that size. Update advances an animation angle that Draw uses to sway
 * the selected item sideways. ShowBuy opens the purchase screen in trial mode or reports why it
 * can't.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TorteRa
{
    public class CMenu
    {
        /// <summary>
        /// Items are drawn one per grid row, in list order, starting at MenuItemsGridY;
        /// SelectedIndex indexes into this list.
        /// </summary>
        public List<SMenuItem> MenuItems = new List<SMenuItem>();
        /// <summary>
        /// Height in pixels of one layout row; Grid2PixelY and PanelContentGridHeight use it to
        /// convert between rows and pixels.
        /// </summary>
        public const int GridSize = 40;
        public const int PanelPaddingVertical = 20;
        public const int PanelPaddingHorizontal = 40;
        /// <summary>
        /// Black at about 86% opacity, filled behind the content only when the title is not shown.
        /// </summary>
        public Color PanelColor = Color.Black * 0.8627451f;
        public Color TitleTextColor = new Color(221, 255, 150);
        public Color HelpTagsTextColor = new Color(255, 200, 0);
        private const int TextShadowDistance = 5;
        public Color TextShadowColor = new Color(50, 50, 50);
        private const int SeparationBetweenButtonAndText = 10;
        /// <summary>
        /// Grid row of the first menu item, counted from the top of the panel content.
        /// </summary>
        public int MenuItemsGridY;
        public int SelectedIndex;
        /// <summary>
        /// Radians, kept by UpdateAnimation at or below 2π; Draw feeds its sine into the selected
        /// item's horizontal offset.
        /// </summary>
        public double AnimationAngle;
        /// <summary>
        /// Content size in pixels, without padding; derived menus set it in Show, and every panel
        /// measurement below is computed from it.
        /// </summary>
        public int PanelContentHeight;
        public int PanelContentWidth;

        /// <summary>
        /// When true, Draw skips the panel background and border, and PanelY places the panel below
        /// the title image instead of centering it on screen.
        /// </summary>
        public virtual bool ShowGameTitleAndDrawMenuBelow
        {
            get
            {
                return false;
            }
        }

        public virtual bool MenuItemsCentered
        {
            get
            {
                return true;
            }
        }

        public virtual void Show()
        {
            MenuManager.CurrentMenu = this;
        }

        /// <summary>
        /// Converts a content row to a screen Y; for example, row 3 lands at PanelY + 20 + 120.
        /// </summary>
        public int Grid2PixelY(int GridY)
        {
            return PanelY + PanelPaddingVertical + GridY * GridSize;
        }

        /// <summary>
        /// Rows are whole GridSize units: reading floors, so a content height of 200 reads as 5
        /// rows, and writing 8 sets the height to 320.
        /// </summary>
        public int PanelContentGridHeight
        {
            get
            {
                return PanelContentHeight / GridSize;
            }
            set
            {
                PanelContentHeight = value * GridSize;
            }
        }

        /// <summary>
        /// Padding is added on both sides, so content 300 pixels wide gives a panel 380 pixels
        /// wide.
        /// </summary>
        public int PanelWidth
        {
            get
            {
                return PanelContentWidth + PanelPaddingHorizontal * 2;
            }
        }

        public int PanelHeight
        {
            get
            {
                return PanelContentHeight + PanelPaddingVertical * 2;
            }
        }

        public int PanelX
        {
            get
            {
                return (Constants.ScreenWidth - this.PanelWidth) / 2;
            }
        }

        public int PanelY
        {
            get
            {
                // Centers the panel in the space between the bottom of the title image and the
                // bottom of the screen, then lifts it 25 pixels.
                if (this.ShowGameTitleAndDrawMenuBelow)
                    return MenuManager.TitleY + Textures.Title.Height + (Constants.ScreenHeight - (MenuManager.TitleY + Textures.Title.Height) - this.PanelHeight) / 2 - 25;
                return (Constants.ScreenHeight - this.PanelHeight) / 2;
            }
        }

        public Rectangle PanelRectangle
        {
            get
            {
                return new Rectangle(this.PanelX, this.PanelY, this.PanelWidth, this.PanelHeight);
            }
        }

        /// <summary>
        /// Once the angle passes 2π, one subtraction of 2π keeps it small without changing its
        /// sine, as long as the per-frame velocity stays below 2π.
        /// </summary>
        public void UpdateAnimation()
        {
            this.AnimationAngle += Constants.MenuAnimationAngleVelocity;
            if (this.AnimationAngle <= 2 * Math.PI)
                return;
            this.AnimationAngle -= 2 * Math.PI;
        }

        public virtual void Update()
        {
            this.UpdateAnimation();
            // Clamping first keeps SelectedIndex valid if items were removed; with no items it
            // ends at -1, but the early return below stops any indexing.
            if (this.SelectedIndex < 0)
                this.SelectedIndex = 0;
            if (this.SelectedIndex > this.MenuItems.Count - 1)
                this.SelectedIndex = this.MenuItems.Count - 1;
            // There is nothing to move between with zero or one item. When the selected item has
            // BlockUpAndDownWhenLeftOrRightPressed, holding left or right freezes vertical
            // movement, so a diagonal input only adjusts that item.
            if (this.MenuItems.Count <= 1 || this.MenuItems[this.SelectedIndex].BlockUpAndDownWhenLeftOrRightPressed && (Input.PressedState.MenuLeft || Input.PressedState.MenuRight))
                return;
            if (Input.IntermitentMenuUp)
            {
                // Moving up wraps from the first item to the last; a disabled item is stepped past
                // by one more position, and the index wraps again if that runs off the start.
                --this.SelectedIndex;
                if (this.SelectedIndex < 0)
                    this.SelectedIndex = this.MenuItems.Count - 1;
                if (this.MenuItems[this.SelectedIndex].Disabled)
                    --this.SelectedIndex;
                if (this.SelectedIndex < 0)
                    this.SelectedIndex = this.MenuItems.Count - 1;
                Sounds.MenuMove.Play();
            }
            else
            {
                if (!Input.IntermitentMenuDown)
                    return;
                // Mirrors the up case: wraps from the last item to the first and steps one further
                // past a disabled item.
                ++this.SelectedIndex;
                if (this.SelectedIndex > this.MenuItems.Count - 1)
                    this.SelectedIndex = 0;
                if (this.MenuItems[this.SelectedIndex].Disabled)
                    ++this.SelectedIndex;
                if (this.SelectedIndex > this.MenuItems.Count - 1)
                    this.SelectedIndex = 0;
                Sounds.MenuMove.Play();
            }
        }

        public Color TextColor
        {
            get
            {
                return Color.LightBlue;
            }
        }

        public Color TextColorDisabled
        {
            get
            {
                return Color.Gray;
            }
        }

        /// <summary>
        /// The shadow is drawn first, offset 5 pixels down and right, so the text covers it; the
        /// 3-pixel downward nudge changes only this copy of Location, because Vector2 is passed by
        /// value.
        /// </summary>
        public void DrawStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.Y += 3f;
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), this.TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location, TextColor);
        }

        public void DrawStringWithShadowMonospaced(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
        {
            Location.Y += 3f;
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), NumberWidth, this.TextShadowColor);
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location, NumberWidth, TextColor);
        }

        public void DrawStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.Y += 3f;
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), this.TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location, TextColor);
        }

        public void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Shifts left by half the measured width, rounded to whole pixels, so the text's
            // center sits on Location.
            Location.X -= Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X / 2f);
            this.DrawStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        public void DrawStringWithShadowMonospacedCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
        {
            // The width is the character count times NumberWidth, so centering needs no measuring:
            // "12" with NumberWidth 20 shifts left by 20.
            Location.X -= (Text.Length * NumberWidth / 2);
            this.DrawStringWithShadowMonospaced(MySpriteBatch, Text, Location, TextColor, NumberWidth);
        }

        public void DrawStringWithShadowBoldCentered(SpriteBatch MySpriteBatch, string Text, int LocationY, Color TextColor)
        {
            // Centers across the whole screen, not the panel.
            this.DrawStringWithShadowBold(MySpriteBatch, Text, new Vector2((Constants.ScreenWidth - (int)Textures.MenuBoldSpriteFont.MeasureString(Text).X) / 2, LocationY), TextColor);
        }

        public void DrawSmallStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Small fonts use a proportionally smaller shadow offset and no vertical nudge.
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location + new Vector2(4.1666665f, 4.1666665f), this.TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location, TextColor);
        }

        public void DrawSmallStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location + new Vector2(4.1666665f, 4.1666665f), this.TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location, TextColor);
        }

        public void DrawSmallStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.X -= Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString(Text).X / 2f);
            this.DrawSmallStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }

        public void DrawSmallBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            Location.Y += 11f;
            MySpriteBatch.Draw(Textures.BulletSmall, Location + new Vector2(4.1666665f, 4.1666665f), this.TextShadowColor);
            MySpriteBatch.Draw(Textures.BulletSmall, Location, BulletColor);
        }

        public void DrawBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            Location.Y += 16f;
            MySpriteBatch.Draw(Textures.BulletNormal, Location + new Vector2(TextShadowDistance, TextShadowDistance), this.TextShadowColor);
            MySpriteBatch.Draw(Textures.BulletNormal, Location, BulletColor);
        }

        /// <summary>
        /// Measures with the regular menu font and rounds to whole pixels; returns 0 when no
        /// strings are given.
        /// </summary>
        public int GetLongestStringWidth(params string[] Texts)
        {
            float longestWidth = 0.0f;
            for (int index = 0; index < Texts.Length; ++index)
            {
                float width = Textures.MenuSpriteFont.MeasureString(Texts[index]).X;
                if (width > longestWidth)
                    longestWidth = width;
            }
            return Convert.ToInt32(longestWidth);
        }

        /// <summary>
        /// Measures with the regular font, although the selected item is drawn bold.
        /// </summary>
        public int GetLongestMenuiItemStringWidth()
        {
            float longestWidth = 0.0f;
            foreach (SMenuItem menuItem in this.MenuItems)
            {
                float width = Textures.MenuSpriteFont.MeasureString(menuItem.Text).X;
                if (width > longestWidth)
                    longestWidth = width;
            }
            return Convert.ToInt32(longestWidth);
        }

        public void DrawButtonWithString(SpriteBatch MySpriteBatch, Texture2D ButtonTexture, string Text, bool Disabled, Vector2 Location)
        {
            // Only the A button texture gets a disabled variant swapped in; other textures are
            // drawn unchanged.
            if (ButtonTexture == Textures.ButtonA && Disabled)
                ButtonTexture = Textures.ButtonA_BN;
            MySpriteBatch.Draw(ButtonTexture, Location, Color.White);
            this.DrawStringWithShadow(MySpriteBatch, Text, Location + new Vector2(ButtonTexture.Width + SeparationBetweenButtonAndText, 0.0f), Disabled ? this.TextColorDisabled : Color.White);
        }

        public int GetButtonWithStringWidth(string Text)
        {
            // Always adds the A button's width, whatever texture is drawn later, so it matches
            // DrawButtonWithString's layout for any button as wide as ButtonA.
            return Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X) + SeparationBetweenButtonAndText + Textures.ButtonA.Width;
        }

        public void DrawTwoButtonsWithOptionaMessage(SpriteBatch mySpriteBatch, string buttonAText, string buttonBText, params string[] messageLines)
        {
            this.DrawTwoButtonsWithOptionaMessage(mySpriteBatch, buttonAText, buttonBText, Textures.ButtonA, Textures.ButtonB, messageLines);
        }

        /// <summary>
        /// Message lines fill rows from 0 downward, and both buttons sit on the last content row.
        /// Equal margins around the pair and a 100-pixel gap between them center the group: with
        /// panel width 600 and widths 150 and 170, the margin is 90, button 1 starts at PanelX+90
        /// and button 2 at PanelX+340.
        /// </summary>
        public void DrawTwoButtonsWithOptionaMessage(SpriteBatch mySpriteBatch, string button1Text, string button2Text,
            Texture2D button1Texture, Texture2D button2Texture, params string[] messageLines)
        {
            int separationBetweenButtons = 100;
            for (int index = 0; index < messageLines.Length; ++index)
                this.DrawStringWithShadow(mySpriteBatch, messageLines[index], new Vector2(this.PanelX + PanelPaddingHorizontal, this.Grid2PixelY(index)), this.TextColor);
            int gridY = this.PanelContentGridHeight - 1;
            int buttonWithStringWidth1 = this.GetButtonWithStringWidth(button1Text);
            int buttonWithStringWidth2 = this.GetButtonWithStringWidth(button2Text);
            int margin = (this.PanelWidth - buttonWithStringWidth1 - buttonWithStringWidth2 - separationBetweenButtons) / 2;
            int button1X = this.PanelX + margin;
            this.DrawButtonWithString(mySpriteBatch, button1Texture, button1Text, false, new Vector2(button1X, this.Grid2PixelY(gridY)));
            int button2X = this.PanelX + this.PanelWidth - margin - buttonWithStringWidth2;
            this.DrawButtonWithString(mySpriteBatch, button2Texture, button2Text, false, new Vector2(button2X, this.Grid2PixelY(gridY)));
        }

        public virtual void Draw(SpriteBatch mySpriteBatch)
        {
            int index;
            // Menus drawn below the title get no background or border; otherwise the translucent
            // panel is filled and outlined with one-pixel lines in the shadow color.
            if (!this.ShowGameTitleAndDrawMenuBelow)
            {
                mySpriteBatch.Draw(Textures.White, this.PanelRectangle, this.PanelColor);
                mySpriteBatch.Draw(Textures.White, new Rectangle(this.PanelX, this.PanelY, this.PanelWidth, 1), this.TextShadowColor);
                mySpriteBatch.Draw(Textures.White, new Rectangle(this.PanelX, this.PanelY + this.PanelHeight - 1, this.PanelWidth, 1), this.TextShadowColor);
                mySpriteBatch.Draw(Textures.White, new Rectangle(this.PanelX, this.PanelY, 1, this.PanelHeight), this.TextShadowColor);
                mySpriteBatch.Draw(Textures.White, new Rectangle(this.PanelX + this.PanelWidth - 1, this.PanelY, 1, this.PanelHeight), this.TextShadowColor);
            }
            for (index = 0; index < this.MenuItems.Count; ++index)
            {
                int gridY = this.MenuItemsGridY + index;
                Color color = Color.White;
                if (index == this.SelectedIndex)
                    color = new Color(255, 200, 0);
                // Disabled overrides the selection highlight, so a selected disabled item is still
                // gray.
                if (this.MenuItems[index].Disabled)
                    color = this.TextColorDisabled;
                string text = this.MenuItems[index].Text;
                // Centering measures with the font the item is drawn in, bold for the selected
                // item, so the switch of fonts doesn't pull it off center.
                Vector2 location = new Vector2((Constants.ScreenWidth - Convert.ToInt32((index == this.SelectedIndex ? Textures.MenuBoldSpriteFont : Textures.MenuSpriteFont).MeasureString(text).X)) / 2, this.Grid2PixelY(gridY));
                if (!this.MenuItemsCentered)
                    location.X = this.PanelX + PanelPaddingHorizontal;
                // The sway of up to MenuAnimationRadius pixels is added after alignment, in both
                // centered and left-aligned layouts.
                if (index == this.SelectedIndex)
                    location.X += (float)(Math.Sin(this.AnimationAngle) * Constants.MenuAnimationRadius);
                if (index == this.SelectedIndex)
                    this.DrawStringWithShadowBold(mySpriteBatch, text, location, color);
                else
                    this.DrawStringWithShadow(mySpriteBatch, text, location, color);
            }
        }

        public void DisableMenu()
        {
            MenuManager.DisableMenu();
        }

        /// <summary>
        /// Returns true at once when not in trial mode. In trial mode it opens the marketplace for
        /// the last used player if that signed-in profile may purchase content. Lacking the
        /// privilege, or any exception such as a missing profile, yields false and starts an error
        /// message box with no callback.
        /// </summary>
        public bool ShowBuy()
        {
            if (!Globals.IsTrial)
                return true;
            bool flag = true;
            try
            {
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Privileges.AllowPurchaseContent)
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(Input.LastUsedPlayerIndex);
                else
                    flag = false;
            }
            catch
            {
                flag = false;
            }
            if (!flag)
                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox(Texts.CantBuyMessageBox_Title, Texts.CantBuyMessageBox_Text, new string[1]
        {
          Texts.OKMessageBox_Button
        }, 0, Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Error, null, null);
            return flag;
        }
    }
}
