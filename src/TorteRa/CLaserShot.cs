/*
 * A laser shot is a position plus a removal flag, with a hit box sized from the shot's texture.
 */
namespace TorteRa
{
	//==============================================================================================
	public class CLaserShot
	{
		public Microsoft.Xna.Framework.Vector2 Position;
		public bool RemoveOnNextUpdate;

		//==========================================================================================
		public static int Width
		{
			get
			{
				// The hit box is 2 pixels narrower and shorter than the sprite and is anchored at
				// Position's top-left. It is read from the texture on every access, so
				// Textures.LaserShot must be loaded first.
				return Textures.LaserShot.Width - 2;
			}
		}
		
		//==========================================================================================
		public static int Height
		{
			get
			{
				return Textures.LaserShot.Height - 2;
			}
		}

		//==========================================================================================
		public Microsoft.Xna.Framework.Rectangle CreateRectangle()
		{
			return new Microsoft.Xna.Framework.Rectangle((int)Position.X, (int)Position.Y, Width, Height);
		}

		//==========================================================================================
		public CLaserShot(Microsoft.Xna.Framework.Vector2 position)
		{
			this.Position = position;
		}
	}
}
