/*
 * Copies a brick's texture reference and top-left corner and pairs them with a given velocity;
 * AlphaByte starts at 255, the largest byte value.
 */
namespace TorteRa
{
	//==============================================================================================
	internal class CRemovedBrick
	{
		public Microsoft.Xna.Framework.Graphics.Texture2D Texture;
		public Microsoft.Xna.Framework.Vector2 Position;
		public Microsoft.Xna.Framework.Vector2 SpeedVector;
		public int AlphaByte = 255;

		//==========================================================================================
		public CRemovedBrick(CBrick brick, Microsoft.Xna.Framework.Vector2 speedVector)
		{
			this.Texture = brick.Texture;
			this.Position = new Microsoft.Xna.Framework.Vector2(brick.Rectangle.X, brick.Rectangle.Y);
			this.SpeedVector = speedVector;
		}
	}
}
