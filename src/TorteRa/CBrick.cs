/*
 * Builds a brick from its code by choosing its texture and whether balls can break it. The
 * Rectangle is kept exactly as given, and the bonus and removed-brick types read their start
 * positions from it.
 */
namespace TorteRa
{
	//==============================================================================================
	internal class CBrick
	{
		/// <summary>
		/// Aliases of the shared brick size constants.
		/// </summary>
		public const int Width = Constants.BrickWidth;
		public const int Height = Constants.BrickHeight;
		public EBrickCode Code;
		public Microsoft.Xna.Framework.Rectangle Rectangle;
		public Microsoft.Xna.Framework.Graphics.Texture2D Texture;
		public bool Breakable;

		//==========================================================================================
		public CBrick(Microsoft.Xna.Framework.Rectangle rectangle, EBrickCode code)
		{
			this.Rectangle = rectangle;

			this.Code = code;

			// Border bricks have no texture, and Border, Unbreakable and White bricks are all
			// unbreakable; every other listed colour can be broken.
			switch(this.Code)
			{
				case EBrickCode.Border:
					this.Texture = null;
					this.Breakable = false;
					break;

				case EBrickCode.Unbreakable:
					this.Texture = Textures.Brick_Unbreakable;
					this.Breakable = false;
					break;

				case EBrickCode.White:
					this.Texture = Textures.Brick_White;
					this.Breakable = false;
					break;

				case EBrickCode.Black:
					this.Texture = Textures.Brick_Black;
					this.Breakable = true;
					break;

				case EBrickCode.DarkBlue:
					this.Texture = Textures.Brick_DarkBlue;
					this.Breakable = true;
					break;

				case EBrickCode.DarkPurple:
					this.Texture = Textures.Brick_DarkPurple;
					this.Breakable = true;
					break;

				case EBrickCode.Green:
					this.Texture = Textures.Brick_Green;
					this.Breakable = true;
					break;

				case EBrickCode.LightBlue:
					this.Texture = Textures.Brick_LightBlue;
					this.Breakable = true;
					break;

				case EBrickCode.LightPurple:
					this.Texture = Textures.Brick_LightPurple;
					this.Breakable = true;
					break;

				case EBrickCode.Orange:
					this.Texture = Textures.Brick_Orange;
					this.Breakable = true;
					break;

				case EBrickCode.Red:
					this.Texture = Textures.Brick_Red;
					this.Breakable = true;
					break;

				case EBrickCode.Yellow:
					this.Texture = Textures.Brick_Yellow;
					this.Breakable = true;
					break;

				// An unlisted code leaves Texture null and Breakable false, which are the field
				// defaults.
				default:
					return;
			}
		}

		//==========================================================================================
		public void ConvertToBlack()
		{
			this.Code = EBrickCode.Black;
			this.Texture = Textures.Brick_Black;
			this.Breakable = true;
		}
	}
}
