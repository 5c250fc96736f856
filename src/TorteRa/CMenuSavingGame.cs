/*
 * A saving screen whose progress bar fills by a random 0 to 5 pixels per update. Once the bar is
 * full, the next update writes the game to its save slot and saves the slots. It then either shows
 * the congratulations screen or closes this menu.
 */
using System;

namespace TorteRa
{
	//==============================================================================================
	public class CMenuSavingGame : CMenu
	{
		int ProgressBarWidth;
		bool ExitOnNextUpdate;
		bool FromGameCompleted;

		//==========================================================================================
		public override void Show()
		{
			this.Show(false);
		}

		//==========================================================================================
		public void Show(bool fromGameCompleted)
		{
			base.Show();

			this.MenuItems.Clear();
			this.PanelContentGridHeight = 3;

			this.PanelContentWidth = Math.Max(Textures.EmptyProgressBar.Width, GetLongestStringWidth(Texts.MenuSavingGame));
			// Draw clamps this initial -1 to 0.
			this.ProgressBarWidth = -1;
			this.ExitOnNextUpdate = false;
			this.FromGameCompleted = fromGameCompleted;
		}
		
		//==========================================================================================
		public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			this.DrawStringWithShadowCenteredInPoint(mySpriteBatch, Texts.MenuSavingGame, new Microsoft.Xna.Framework.Vector2(this.PanelRectangle.Center.X, this.Grid2PixelY(0)), this.TextColor);

			int x = this.PanelX + (this.PanelWidth - Textures.EmptyProgressBar.Width) / 2;
			int y = this.Grid2PixelY(2) + 4;

			mySpriteBatch.Draw(Textures.EmptyProgressBar, new Microsoft.Xna.Framework.Vector2(x, y), this.TextColor);

			int realProgressBarWidth = this.ProgressBarWidth < 0 ? 0 : this.ProgressBarWidth;

			// The fill is inset 4 pixels on every side of the bar texture, which is why the full
			// width is the texture width minus 8.
			mySpriteBatch.Draw(Textures.White, new Microsoft.Xna.Framework.Rectangle(x + 4, y + 4, realProgressBarWidth, Textures.EmptyProgressBar.Height - 8), new Microsoft.Xna.Framework.Color(0f, 1f, 0f));
		}

		//==========================================================================================
		public override void Update()
		{
			base.Update();

			// The save runs one update after the bar fills, so the full bar can be drawn before
			// it.
			if(this.ExitOnNextUpdate)
			{
				Gameplay.SaveGameDataToSaveSlot();
				Globals.SaveSaveSlots();

				if(this.FromGameCompleted)
				{
					new CMenuCongratulations().Show();
				}
				else
				{
					this.DisableMenu();
				}
			}

			// Next(0, 6) excludes 6, so each step adds 0 to 5 pixels, about 2.5 on average.
			this.ProgressBarWidth += Globals.RandomGenerator.Next(0, 6);

			if(this.ProgressBarWidth >= Textures.EmptyProgressBar.Width - 8)
			{
				this.ProgressBarWidth = Textures.EmptyProgressBar.Width - 8;
				this.ExitOnNextUpdate = true;
			}
		}
	}
}
