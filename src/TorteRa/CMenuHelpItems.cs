/*
 * A help screen that lists each bonus icon beside a line of description text, with a Back button
 * that returns to the main menu. Show sizes the panel and loads the icons, Draw pairs icon i with
 * text line i, and Update watches for the back input.
 */
using System.Linq;

namespace TorteRa
{
	//==============================================================================================
	public class CMenuHelpItems : CMenu
	{
		System.Collections.Generic.List<Microsoft.Xna.Framework.Graphics.Texture2D> bonusTextures;
		/// <summary>
		/// Horizontal gap in pixels between an icon and its text.
		/// </summary>
		int ItemTextSeparation = 20;

		//==========================================================================================
		public override void Show()
		{
			base.Show();

			// Example: 13 text lines give (int)9.75 = 9 grid rows, plus 4 more that leave room for
			// the title and the Back button row.
			this.PanelContentGridHeight = (int)(Texts.HelpItemsLines.Count() * 0.75f) + 4;
			// The 48 reserves room for the icon column; Draw uses the same offset before the text.
			this.PanelContentWidth = GetLongestStringWidth(Texts.HelpItemsLines) + 48 + this.ItemTextSeparation;

			this.bonusTextures = new System.Collections.Generic.List<Microsoft.Xna.Framework.Graphics.Texture2D>();

			// The icon order must match the order of Texts.HelpItemsLines, because Draw pairs them
			// by index. The list is rebuilt on every Show.
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Plus100Points));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Minus100Points));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Life));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.ExpandPaddle));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.ReducePaddle));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Slower));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Faster));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Multiball));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Darkness));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.RedBall));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Wall));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.StickyPaddle));
			this.bonusTextures.Add(Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + EBonusCode.Laser));
		}

		//==========================================================================================
		public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			this.DrawStringWithShadowBoldCentered(mySpriteBatch, Texts.HelpItems_Title, this.Grid2PixelY(0), this.TitleTextColor);

			int separation = 30;

			int y = this.Grid2PixelY(1);

			int x = this.PanelRectangle.X + PanelPaddingHorizontal;

			// The icon count decides the number of rows, and a row whose index has no text line
			// gets only the icon.
			for(int i = 0; i < this.bonusTextures.Count(); i++)
			{
				// Rows use a fixed 30-pixel step starting at grid row 1, under the title at row 0.
				int itemY = y + i * separation;

				if(i < Texts.HelpItemsLines.Count())
				{
					this.DrawStringWithShadow(mySpriteBatch, Texts.HelpItemsLines[i], new Microsoft.Xna.Framework.Vector2(x + 48 + this.ItemTextSeparation, itemY), this.TextColor);
				}

				mySpriteBatch.Draw(this.bonusTextures[i], new Microsoft.Xna.Framework.Vector2(x, itemY + 9), Microsoft.Xna.Framework.Color.White);
			}

			// Back is centered horizontally in the panel on its last grid row.
			this.DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Microsoft.Xna.Framework.Vector2(this.PanelX + (this.PanelWidth - this.GetButtonWithStringWidth(Texts.Back)) / 2, this.Grid2PixelY(this.PanelContentGridHeight - 1)));
		}

		//==========================================================================================
		public override void Update()
		{
			base.Update();

			// Acting only when the button was up on the previous frame makes this fire once per
			// press, not on every frame the button is held.
			if(Input.PressedState.MenuBOrBack)
			{
				if(!Input.PreviousPressedState.MenuBOrBack)
				{
					Sounds.MenuSelect.Play();
					Globals.MenuMain.Show(false);
				}
			}
		}
	}
}
