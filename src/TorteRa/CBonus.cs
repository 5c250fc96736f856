/*
 * Describes a falling bonus item: its type, a texture loaded by content name from that type, a
 * start position at the source brick's top-left corner, a velocity and a frame countdown.
 */
namespace TorteRa
{
	//==============================================================================================
	internal class CBonus
	{
		public Microsoft.Xna.Framework.Graphics.Texture2D Texture;
		public Microsoft.Xna.Framework.Vector2 Position;
		public Microsoft.Xna.Framework.Vector2 SpeedVector;
		public int TimerFrames;
		public int AlphaByte;
		public EBonusCode Code;

		//==========================================================================================
		public CBonus(EBonusCode bonusCode, CBrick sourceBrick, Microsoft.Xna.Framework.Vector2 speedVector)
		{
			this.Code = bonusCode;
			this.Texture = Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + bonusCode);
			this.Position = new Microsoft.Xna.Framework.Vector2(sourceBrick.Rectangle.X, sourceBrick.Rectangle.Y);
			this.SpeedVector = speedVector;
			this.ResetTimer();
		}

		//==========================================================================================
		public Microsoft.Xna.Framework.Rectangle CreateRectangle()
		{
			return new Microsoft.Xna.Framework.Rectangle((int)this.Position.X, (int)this.Position.Y, 48, 24);
		}

		//==========================================================================================
		public void ResetTimer()
		{
			// The frame count is the bonus length in seconds times the standard frame rate.
			this.TimerFrames = Constants.BonusLengthSeconds * Constants.StandardFramesPerSecond; //16 seconds
		}

		//==========================================================================================
		public static void PreloadContent()
		{
			// Reflection over the enum also returns the instance field that stores the value.
			// IsLiteral keeps only the named members, so one texture per bonus code is loaded
			// ahead of time, and later loads in the constructor come from the ContentManager
			// cache.
			foreach(var field in typeof(EBonusCode).GetFields())
			{
				if(field.IsLiteral)
				{
					Globals.GameInstance.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Bonus_" + field.Name);
				}
			}
		}
	}
}
